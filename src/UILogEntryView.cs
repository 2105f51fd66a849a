/*
 * Renders one log entry from its command. InitData destroys the previously created object view,
 * then dispatches on the command type. Non-commands are ignored, and a NextPhaseCommand goes only
 * to PhaseCommandView. Any other command gets a child view, made from a prefab chosen by its
 * runtime class under Content, plus source, target and parent views picked by runtime type. That
 * child is owned by this view: it is destroyed on re-init and on Destroy, and it receives every
 * value passed to SetValue.
 */
using System.Collections.Generic;
using Cards;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using IHasTokenSystem = LogicEngine.IHasTokenSystem;

public class UILogEntryView : UIBaseDataView<LogEntry>
{
    public UIConditionTokenTypeView SourceTokenType;
    public UIEnviromentalEffectTypeView SourceEnviromentalEffect;
    public UIEncounterEntityTypeView SourceEnemy;
    public UICharacterView SourceCharacter;
    
    public UIEncounterEntityTypeView TargetEnemy;
    public UICharacterView TargetCharacter;
    
    /// <summary>
    /// Every view here is handed the parent command; only those whose data then equals it stay
    /// visible.
    /// </summary>
    public List<UIBaseDataView> ParentCommandViews = new List<UIBaseDataView>();
    
    public GameObject Content;
    public PrefabByClassTypeSet ObjectPrefabByClass;

    public UINextPhaseCommandView PhaseCommandView;
    
    /// <summary>
    /// The single child created for the command; null when no prefab matched.
    /// </summary>
    private UIBaseDataView _objectView;
    
    public override void InitData()
    {
        base.InitData();

        // Destroying first stops repeated InitData calls from stacking child views under Content.
        DestroyContent();
        Init(Data.Command);
    }

    private void Init(object data)
    {
        if (data == null)
            return;
        
        if (data is not LogicEngine.ICommand command)
            return;

        // Returns before the source, target and parent views are touched, so a phase entry shows
        // only the phase view.
        if (command is NextPhaseCommand nextPhaseCommand)
        {
            PhaseCommandView?.SetData(nextPhaseCommand);
            return;
        }
        
       
        CreateCommandObject(command);

        // Every other command is taken to be an ITokenCommand; anything else shows no source or target.
        var tokenCommand = command as ITokenCommand;
        var source = tokenCommand?.GetSource();
        var target = tokenCommand?.GetTarget();
        
        SetSource(source);
        SetTarget(target);
        // Runs even when the command is not a token command, so parent views still update.
        SetParent(command.Parent);
    }

    /// <summary>
    /// A null parent hides every parent view. Otherwise each view is given the command, and a view
    /// stays shown only if GetData then returns that same command.
    /// </summary>
    private void SetParent(LogicEngine.ICommand command)
    {
        if (command == null)
        {
            ParentCommandViews?.ForEach(view => view.SetVisible(false));
            return;
        }
        
        ParentCommandViews?.ForEach(view =>
        {
            view.SetData(command);
        });

        ParentCommandViews?.ForEach(view =>
        {
            view.SetVisible(view.GetData() == command);
        });
    }

    /// <summary>
    /// Both target views are hidden first, and at most one is turned back on. A Mage is shown
    /// through its Character and an EncounterEntity through its Type; null or any other type leaves
    /// both hidden.
    /// </summary>
    private void SetTarget(IHasTokenSystem obj)
    {
        TargetEnemy?.SetVisible(false);
        TargetCharacter?.SetVisible(false);

        switch (obj)
        {
            case LogicEngine.Character character:
                TargetCharacter?.SetData(character);
                TargetCharacter?.SetVisible(true);
                break;
            case Mage mage:
                TargetCharacter?.SetData(mage.Character);
                TargetCharacter?.SetVisible(true);
                break;
            
            case LogicEngine.EncounterEntityType entityType:
                TargetEnemy?.SetData(entityType);
                TargetEnemy?.SetVisible(true);
                break;
            
            case EncounterEntity entity:
                TargetEnemy?.SetData(entity.Type);
                TargetEnemy?.SetVisible(true);
                break;
        }
    }

    /// <summary>
    /// Follows the same hide-then-show pattern as SetTarget, adding environmental effects and
    /// condition tokens. Live instances are reduced to their Type so one view per kind covers both.
    /// </summary>
    private void SetSource(object obj)
    {
        SourceEnviromentalEffect?.SetVisible(false);
        SourceEnemy?.SetVisible(false);
        SourceCharacter?.SetVisible(false);
        SourceTokenType?.SetVisible(false);
        
        switch (obj)
        {
            case LogicEngine.Character character:
                SourceCharacter?.SetData(character);
                SourceCharacter?.SetVisible(true);
                break;
            case Mage mage:
                SourceCharacter?.SetData(mage.Character);
                SourceCharacter?.SetVisible(true);
                break;
            case LogicEngine.EncounterEntityType entityType:
                SourceEnemy?.SetData(entityType);
                SourceEnemy?.SetVisible(true);
                break;
            
            case EncounterEntity entity:
                SourceEnemy?.SetData(entity.Type);
                SourceEnemy?.SetVisible(true);
                break;
            
            case LogicEngine.EnviromentalEffectType entityType:
                SourceEnviromentalEffect?.SetData(entityType);
                SourceEnviromentalEffect?.SetVisible(true);
                break;
            
            case EnviromentalEffect entity:
                SourceEnviromentalEffect?.SetData(entity.Type);
                SourceEnviromentalEffect?.SetVisible(true);
                break;
            
            case LogicEngine.ConditionTokenType tokenType:
                SourceTokenType?.SetData(tokenType);
                SourceTokenType?.SetVisible(true);
                break;
            
            case LogicEngine.ConditionToken entity:
                SourceTokenType?.SetData(entity.Type);
                SourceTokenType?.SetVisible(true);
                break;
            
            
        }
    }

    private void CreateCommandObject(object data)
    {
        if (data == null)
            return;
        
        // The prefab is looked up by the command's runtime type; with no set or no match, no child
        // view is made.
        var prefab = ObjectPrefabByClass?.GetPrefab(data.GetType());
        
        if (prefab == null)
            return;
        
        // Content must be assigned whenever a prefab matches, since its transform becomes the
        // parent of the new element.
        _objectView = GM.UIManager.CreateElementFromPrefab(prefab, Content.transform)?.GetComponent<UIBaseDataView>();
        _objectView?.SetData(data);
    }

    /// <summary>
    /// Values are forwarded to the child so it can show the same number as the entry.
    /// </summary>
    public override void SetValue(int val)
    {
        base.SetValue(val);
        _objectView?.SetValue(val);
    }

    public void DestroyContent()
    {
        _objectView?.Destroy();
        _objectView = null;
    }

    /// <summary>
    /// The child is a separate object and is destroyed explicitly after the base teardown.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        DestroyContent();
    }
}
