/*
 * Battle visual for one encounter entity. InitData fills the type info and spawns the prefab by
 * type id, taking the Spine, selection and fade controllers from it. It then resets the intent and
 * prediction widgets and fills in tokens, attack and name. Hovering raises the optional enter and
 * exit callbacks and toggles the encounter-effect display on the token view, while ShowDetails and
 * the tooltip choose creature or location data by runtime type. Attack changes are handled from
 * DataEventsSubscribe until DataEventsUnsubscribe, which must be called for the same Data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using LogicEngine;
using VALSAFEN.UI;
using DG.Tweening;
using System;
using VALSAFEN;
using Sirenix.OdinInspector;

public class UIEncounterEntityView : UIBaseDataView<EncounterEntity>, IPointerEnterHandler, IPointerExitHandler
{
    public UIEncounterEntityTypeView EntityTypeView;
    public UITextView Name;
    public UIAttackView AttackView;
    public UIPrefabView EncounterObject;
    public SpineController SpineController;
    public SelectionController SelectionController;
    public ColorFadeController ColorFadeController;
    public Action<UIEncounterEntityView> OnPointerEnterAction {get; set;}
    public Action<UIEncounterEntityView> OnPointerExitAction {get; set;}
    public UIPlayableCardView       IntendedCard;
    public UITextView               IntendedTarget;
    public UIPlayableCardView       PredictedCard;
    public UIPlayableCardGroup      PredictedCardsGroup;
    public SplineLinesController    Lines;

    public Canvas InfoCanvas;
    public UITokenSystemView TokenSystemView;
    public UISpellTargetDataGroup SpellTargetDataGroup;
    public UIEnviromentalEffectTargetDataGroup EnviromentalEffectTargetDataGroup;
    public UISpellTargetHighlight SpellTargetHighlight;
    public GameObject VFXAnchor;
    public GameObject AttackSourceSelection;
    public UISpellTypeView PossibleIncomingAttackSpellTypeView;

    public override void InitData()
    {        
        base.InitData();
        if (Data == null)
            return;
        EntityTypeView?.SetData(Data.Type);
        EncounterObject?.SetID(Data.Type.ID);
        // Controllers are replaced only when the prefab produced an object; otherwise the values
        // already set on these fields are kept.
        if (EncounterObject?.Object != null)
        {
            SpineController = EncounterObject.Object.GetComponentInChildren<SpineController>();
            SelectionController = EncounterObject.Object.GetComponent<SelectionController>();
            ColorFadeController = EncounterObject.Object.GetComponentInChildren<ColorFadeController>();
        }

        IntendedCard?.Hide();
        IntendedTarget?.Hide();
        PredictedCard?.Hide();
        PredictedCardsGroup?.DestroyGroup();

        TokenSystemView?.SetMaxData(Data.GetEffects);
        TokenSystemView?.SetData(Data.GetTokenSystem);
        // The attack view is given the value even when it is null, then hidden in that case.
        AttackView?.SetData(Data.Attack.Value);
        if (Data.Attack.Value == null)
            AttackView?.Hide();

        Name?.SetID(GetNameTagID());
        PossibleIncomingAttackSpellTypeView?.Hide();
    }

    /// <summary>
    /// Uses the creature type's name tag for an Enemy and the location type's for a LocationEntity;
    /// any other entity gets 0.
    /// </summary>
    private long GetNameTagID()
    {
        if (Data is Enemy enemy)
            return enemy.Creature.Type.Name_TagID;
        if (Data is LocationEntity locationEntity)
            return locationEntity.Location.Type.Name_TagID;

        return 0;
    }

    /// <summary>
    /// Reacts only when the attack becomes null, clearing and hiding the view; a new non-null
    /// attack leaves the view as it was.
    /// </summary>
    private void OnAttackChanged(Observable<EncounterEntityAttack> _, EncounterEntityAttack oldVal, EncounterEntityAttack newVal)
    {
        if(Data.Attack.Value == null)
        {
            AttackView?.SetData(Data.Attack.Value);
            AttackView?.Hide();
        }
    }

    internal override void DataEventsSubscribe()
    {
        base.DataEventsSubscribe();
        Data.Attack.OnChanged += OnAttackChanged;
    }

    internal override void DataEventsUnsubscribe()
    {
        base.DataEventsUnsubscribe();
        Data.Attack.OnChanged -= OnAttackChanged;
    }

    void OnMouseEnter()
    {}

    void OnMouseExit()
    {}

    /// <summary>
    /// Unity sends this when the entity's collider is clicked, and it passes through to Click.
    /// </summary>
    void OnMouseDown()
    {
        Click();           
    }

    public void ShowSelection(bool visible = true)
    {
        SelectionController?.ShowSelection(visible);
    }

    public void ShowAttack(Cards.PlaySpellCommand command)
    {
        if(SpineController != null)
        {           
            // The spell type's editor name is used as the trigger, and SpineController maps it to
            // an animation; with no mapping, no animation is played.
            string triggerName = command.SpellType.EditorObjectName;
            string animationName = SpineController.GetAnimationNameByTrigger(triggerName);
            if(!animationName.IsNullOrEmpty())
            {            
                // Plays the attack once on track 0, then queues a looping Idle with no delay after
                // it, blended over 0.5 seconds.
                SpineController.SkeletonAnimation.state.SetAnimation(0, animationName, false);
                var entry = SpineController.SkeletonAnimation.state.AddAnimation(0, "Idle", true, 0);
                entry.MixDuration = 0.5f;
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData) 
    {
        OnPointerEnterAction?.Invoke(this);
        ShowEncounterEffects();
    }

    public void ShowEncounterEffects()
    {
        TokenSystemView?.ShowEncounterEffects();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnPointerExitAction?.Invoke(this);        
        HideEncounterEffects();
    }

    public void HideEncounterEffects()
    {
        TokenSystemView?.HideEncounterEffects();
    }

    public void ShowIntentLines()
    {
    }

    public void HideIntentLines()
    {
        Lines.DestroyLines();
    }

    /// <summary>
    /// Opens the discovery card for the enemy's creature or the entity's location; other entity
    /// types do nothing.
    /// </summary>
    public override void ShowDetails()
    {
        if (Data is Enemy enemy)
        {
            GM.DiscoveryManager.ShowDiscoveryCard(enemy.Creature);
            return;
        }

        if (Data is LocationEntity locationEntity)
        {
            GM.DiscoveryManager.ShowDiscoveryCard(locationEntity.Location);
            return;
        }
    }

    public override void OnTooltipShow(UIBaseTooltipTarget t)
    {
        base.OnTooltipShow(t);
        Tooltip.SetData(new TextTooltip{ HeaderID = GetNameTagID()});
    }
}
