/*
 * Turns game-logic commands into short-lived on-screen effects, such as token pop-ups, spell hits,
 * loot and essence numbers, deaths and speech bubbles. Awake builds the lookup for token commands
 * and subscribes OnCommandExecute to GameLogic.OnCommandExecute, and OnDestroy removes that
 * subscription. Each command is matched by type to a Show method. That method instantiates a
 * prefab under this transform and places it with a GetPosition overload, which maps a game object
 * to the screen position of its battle or party view. Many effects also register waits with
 * DelayController, and DOTween delayed calls or sequences later destroy the created elements.
 */
using UnityEngine;
using LogicEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;
using System.Linq;
using Cards;
using VALSAFEN;

using TokenEssenceDictionary = System.Collections.Generic.Dictionary<object, Cards.AddTokenCommand>;
/// <summary>
/// Singleton MonoBehaviour; OnEnable publishes it through instance, so whichever copy was enabled
/// last is the one reachable from other code.
/// </summary>
public class VFXController : MonoBehaviour {
    public static VFXController instance;

    public GameObject ChaosBurstFXPrefab;

    /// <summary>
    /// Seconds between a non-encounter spell being played and its effect appearing on the targets;
    /// ShowSpell also adds it to SpellCastTokenDelay to size the wait it registers.
    /// </summary>
    public float SpellCastDelay = 1.5f;
    public float SpellCastTokenDelay = 1.5f;
    public VALSAFEN.PrefabsDataSet SpellFXDataSet;

    public GameObject MoodIncreaseFXPrefab;
    public GameObject MoodDecreaseFXPrefab;
    public GameObject TokenEssenceFXPrefab;
    /// <summary>
    /// Keyed by the command's Target: holds the last AddTokenCommand whose essence effect was shown
    /// for that target, for 0.5 s, so repeats of the same token type within that window are not
    /// shown again.
    /// </summary>
    TokenEssenceDictionary _addTokenVFXDict = new TokenEssenceDictionary();

    public GameObject TokenFXPrefab;
    public GameObject SmallTokenFXPrefab;
    public GameObject WrongTagetFXPrefab;

    public GameObject InspiredFXPrefab;
    public GameObject MissedFXPrefab;

    public GameObject NegatedByECFXPrefab;
    public GameObject NegatedFXPrefab;
    public GameObject ReflectFXPrefab;
    public GameObject RemovedByFXPrefab;
    public GameObject AddedByFXPrefab;

    public GameObject AddedByInternalFXPrefab;
    public GameObject AddedByTraitFXPrefab;
    public GameObject AddedByItemFXPrefab;
    public GameObject AddedByStatFXPrefab;

    public GameObject ConvertedFXPrefab;
    public GameObject ConvertedExternalFXPrefab;
    public GameObject PropagateFXPrefab;

    public GameObject ImmuneFXPrefab;
    public GameObject AbsorbFXPrefab;

    public GameObject SpawnedFXPrefab;
    public GameObject RetreatedFXPrefab;
    public GameObject DeathFXPrefab;
    public GameObject DestoyFXPrefab;
    public GameObject BurnedFXPrefab;
    public GameObject EnragedFXPrefab;

    public GameObject LootItemPrefab;
    public GameObject EssencePrefab;

    public GameObject DrivingForcePrefab;

    public GameObject SpeechBubblePrefab;


    private Canvas canvas;
    private RectTransform canvasRectTransform;

    /// <summary>
    /// Filled in Awake; keys are exact runtime types, so TokenCommand only reaches ShowAddToken or
    /// ShowRemoveToken for those two types and not for subclasses.
    /// </summary>
    private Dictionary<Type, Action<ICommand>> CommandTypeDict;

    private void OnEnable()
    {
        // Set on every enable, not only once.
        instance = this;


    }

    private void Awake()
    {
        canvas = GetComponent<Canvas>();
        canvasRectTransform = GetComponent<RectTransform>();
        // Must be built before the event subscription below, because OnCommandExecute can reach
        // TokenCommand, which reads this dictionary.
        CommandTypeDict = new Dictionary<Type, Action<ICommand>>()
        {
            { typeof(AddTokenCommand), (command) => ShowAddToken((AddTokenCommand) command) },
            { typeof(RemoveTokenCommand), (command) => ShowRemoveToken((RemoveTokenCommand) command) }
        };

        // Paired with the unsubscription in OnDestroy; without it the static event would keep
        // calling into a destroyed object.
        GameLogic.OnCommandExecute += OnCommandExecute;

    }

    private void ShowMoodChange(ChangeMoodCommand command)
    {
        // A Value of zero or above shows the increase prefab; only negative values switch to the
        // decrease prefab.
        GameObject vfx = MoodIncreaseFXPrefab;

        if (command.Value < 0)
            vfx = MoodDecreaseFXPrefab;

        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(vfx, transform);

        // The object cast makes the call bind to the public GetPosition(object, ...) overload,
        // whose Character branch finds the portrait.
        var position = GetPosition((object)command.Character);
        element.transform.position = position;

        // Mood effects have no tween of their own and are simply removed after 3 s.
        DOVirtual.DelayedCall(3f, () =>
        {
            Destroy(element);
        });
    }

    /// <summary>
    /// Handler for every executed command: the chain picks the first matching branch, so its order
    /// decides which Show method a command reaching several tests gets; commands of no listed type
    /// produce nothing.
    /// </summary>
    private void OnCommandExecute(ICommand command)
    {
        // Commands that arrive while the object is inactive are dropped, not queued, even though
        // the subscription stays in place.
        if (!gameObject.activeInHierarchy)
            return;

        if (command is PlaySpellCommand)
        {
            ShowSpell((PlaySpellCommand)command);
        }
        else if (command is MissSpellCommand)
        {
            ShowMissed((MissSpellCommand)command);
        }
        else if (command is ChooseTargetCommand)
        {
            // A ChooseTargetCommand shows an effect only when it is flagged as a wrong target.
            if (((ChooseTargetCommand)command).WrongTarget)
                ShowWrongTarget((ChooseTargetCommand)command);
        }
        else if (command is ITokenCommand)
        {
            TokenCommand(command);
        }
        else if (command is SpawnEnemyCommand)
        {
            ShowSpawn((SpawnEnemyCommand)command);
        }
        else if (command is RetreatEntityCommand)
        {
            ShowRetreat((RetreatEntityCommand)command);
        }
        else if (command is EncounterDeathCommand)
        {
            ShowDeath((EncounterDeathCommand)command);
        }
        else if (command is EnrageCommand)
        {
            ShowEnrage((EnrageCommand)command);
        }
        else if (command is GetInspirationCommand)
        {
            ShowInspiration((GetInspirationCommand)command);
        }
        else if (command is AddItemsToInventoryCommand)
        {
            // One flying loot element per item, each given the command's Source as its start
            // point.
            foreach (var item in ((AddItemsToInventoryCommand)command).Items)
            {
                ShowAddItem(item.ItemType, ((AddItemsToInventoryCommand)command).Inventory, ((AddItemsToInventoryCommand)command).Source);
            }
        }
        else if (command is AddItemToInventoryCommand)
        {
            // The single-item form passes no source, so inside an encounter it starts from the
            // zero position.
            ShowAddItem(((AddItemToInventoryCommand)command).Item, ((AddItemToInventoryCommand)command).Inventory);
        }
        else if (command is ChangeEssenceCommand)
        {
            ShowEssence((ChangeEssenceCommand)command);
        }
        else if (command is ChangeDrivingForceCommand)
        {
            ShowDrivingForce((ChangeDrivingForceCommand)command);
        }
        else if (command is ConsumeItemCommand)
        {
        }
        else if (command is ChangeMoodCommand)
        {
            ShowMoodChange((ChangeMoodCommand)command);
        }
        else if (command is ChaosBurstCommand)
        {
            ShowChaosBurst((ChaosBurstCommand)command);
        }
        else if (command is StartScriptCommand)
        {
            ShowScript((StartScriptCommand)command);
        }
    }

    private void ShowChaosBurst(ChaosBurstCommand command)
    {

        // Declared outside both callbacks so the 3 s callback can destroy what the 0.1 s callback
        // creates.
        GameObject element = null;

        // Requests a 0.5 s wait from DelayController at once, before the effect itself appears 0.1
        // s later.
        DelayController.instance.AddDelay(0.5f, this);

        DOVirtual.DelayedCall(0.1f, () =>
        {
            element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(ChaosBurstFXPrefab, transform);
        });

        DOVirtual.DelayedCall(3f, () =>
        {
            // The check covers an element that was never created or was already destroyed, both of
            // which read as null for a Unity object.
            if (element != null)
                Destroy(element);
        });
    }

    /// <summary>
    /// Spells whose owner is an EncounterEntity show nothing; for the rest the prefab comes from
    /// SpellFXDataSet by the spell type's ID, and a missing entry or prefab also ends the method
    /// silently.
    /// </summary>
    private void ShowSpell(PlaySpellCommand command)
    {
        if (command.Owner is EncounterEntity)
            return;

        var data = SpellFXDataSet.GetData(command.SpellType.ID);
        var prefab = data?.Prefab;

        if (prefab == null)
            return;

        // command.Targets is enumerated only when the delay ends, so one element is created for
        // each target present at that moment.
        DOVirtual.DelayedCall(SpellCastDelay, () =>
        {
            foreach (var target in command.Targets)
            {
                var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(prefab, transform);

                var pos = GetPosition(target);

                // Prefabs that need to know their target expose IRequireTarget somewhere in their
                // hierarchy; others are only positioned.
                var requireTarget = element.GetComponentInChildren<IRequireTarget>();

                if (requireTarget != null)
                    requireTarget.SetTarget(target);

                element.transform.position = pos;
            }
        });

        // With the default values this registers 1.5 + 1.5 = 3 s, covering the cast delay plus
        // time for the token effects that follow.
        DelayController.instance.AddDelay(SpellCastDelay + SpellCastTokenDelay, this);
    }

    /// <summary>
    /// Token commands without an entry in CommandTypeDict are ignored here.
    /// </summary>
    private void TokenCommand(ICommand command)
    {
        if (CommandTypeDict.ContainsKey(command.GetType()))
            CommandTypeDict[command.GetType()].Invoke(command);
    }

    /// <summary>
    /// Encounter-only path for added tokens. Example: two AddTokenCommands of the same token type
    /// for one enemy within 0.5 s; the first shows the effect, and the second only adds a 0.1 s
    /// delay. A different type for the same target replaces the entry and shows again.
    /// </summary>
    private void ShowAddTokenEssence(AddTokenCommand command)
    {
        if (!SM.GameLogic.IsEncounter())
            return;

        if (_addTokenVFXDict.ContainsKey(command.Target) && _addTokenVFXDict[command.Target].TokenType == command.TokenType)
        {
            DelayController.instance.AddDelay(0.1f, this);

            return;
        }

        if (_addTokenVFXDict.ContainsKey(command.Target))
        {
            // The entry is overwritten so the duplicate test compares against the newest token
            // type for this target.
            _addTokenVFXDict[command.Target] = command;
        }
        else
        {
            _addTokenVFXDict.Add(command.Target, command);
        }

        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(TokenEssenceFXPrefab, transform);

        var prefabView = element.GetComponent<VALSAFEN.UI.UIPrefabView>();
        prefabView.SetID(command.TokenType.ID);

        var position = GetPosition(command.Target);
        element.transform.position = position;

        // The element itself is the key for this wait; the call 0.2 s later removes it with the
        // same key, so the hold lasts about 0.2 s.
        DelayController.instance.AddDelay(element);

        DOVirtual.DelayedCall(0.2f, () =>
        {
            DelayController.instance.RemoveDelay(element);
        });

        DOVirtual.DelayedCall(0.5f, () =>
        {
            // Removes the target's entry after 0.5 s, whichever command is stored in it by then,
            // which ends the window for duplicate suppression.
            _addTokenVFXDict.Remove(command.Target);
        });

        DOVirtual.DelayedCall(3f, () =>
        {
            Destroy(element);
        });
    }

    /// <summary>
    /// Inside an encounter the essence variant is used instead; elsewhere a token icon pops up
    /// where the token is added and fades away.
    /// </summary>
    private void ShowAddToken(AddTokenCommand command)
    {
        if (SM.GameLogic.IsEncounter())
        {
            ShowAddTokenEssence(command);

            return;
        }

        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(TokenFXPrefab, transform);

        var tokenView = element.GetComponent<UIConditionTokenTypeView>();
        var canvasGroup = element.GetComponent<CanvasGroup>();

        tokenView.SetData(command.TokenType);

        var position = GetPosition(command.Target, command.TokenType);
        element.transform.position = position;
        // Starts at 1.3x size so the first tween can shrink it back to 1.
        element.transform.localScale = Vector3.one * 1.3f;

        // Timeline: shrink to 1 and fade in over 0 to 0.3 s, hold until 0.6 s, fade out until 0.9
        // s, then the view is destroyed.
        var seq = DOTween.Sequence();
        seq.Append(element.transform.DOScale(1f, 0.3f));
        seq.Insert(0, canvasGroup.DOFade(1f, 0.3f));

        seq.AppendInterval(0.3f);

        seq.Append(canvasGroup.DOFade(0f, 0.3f));

        seq.OnComplete(() =>
        {
            tokenView.Destroy();
        });
    }

    /// <summary>
    /// Shows a small icon for a removed token that rises and fades from the spot of that token's
    /// own view.
    /// </summary>
    private void ShowRemoveToken(RemoveTokenCommand command)
    {


        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(SmallTokenFXPrefab, transform);

        var tokenView = element.GetComponent<UIConditionTokenTypeView>();
        var countView = element.GetComponentInChildren<UIIntValueView>();
        var canvasGroup = element.GetComponent<CanvasGroup>();

        tokenView.SetData(command.TokenType);

        // Passing false makes GetPosition look for the view of this token type rather than the
        // entity's general anchor.
        var position = GetPosition(command.Target, command.TokenType, false);
        // Upward offset of 50 units added to the start point; unlike GetPosition's result, it is
        // not scaled by UICoef.
        var pos = new Vector3(0, 50);

        element.transform.position = position;

        // Timeline: fade in from 0 to 0.3 s, then from 0.5 s move up over 0.5 s while fading out
        // over 0.3 s; the sequence ends at 1.0 s and destroys the view.
        var seq = DOTween.Sequence();
        seq.Insert(0, canvasGroup.DOFade(1f, 0.3f));

        seq.Insert(0.5f, element.transform.DOMove(position + pos, 0.5f));
        
        seq.Insert(0.5f, canvasGroup.DOFade(0f, 0.3f));

        seq.OnComplete(() =>
        {
            tokenView.Destroy();
        });     
    }

    void ShowScript(StartScriptCommand startScriptCommand)
    {
        // The script's lines are copied into a new list before scheduling.
        List<CharacterLine> ScriptLines = new List<CharacterLine>(startScriptCommand.Script.Lines);

        for (int i = 0; i < ScriptLines.Count; i++)
        {
            // Declared inside the loop body so each delayed callback captures its own line rather
            // than a shared variable.
            CharacterLine line = ScriptLines[i];

            DOVirtual.DelayedCall(4f * i, () =>
            {
                var speechBubble = VALSAFEN.GM.UIManager.CreateElementFromPrefab(SpeechBubblePrefab, transform).GetComponent<UISpeechBubble>();
                speechBubble.Show(line);
            });
        }
    }

    void ShowConsumeItemSpeechBubble(ConsumeItemCommand consumeItem)
    {
        // Items in the Books group show no consume speech.
        if (consumeItem.Item.ItemType.Groups.Contains(GameData.ItemGroups_Obj.Books))
            return;

        var speechBubble = VALSAFEN.GM.UIManager.CreateElementFromPrefab(SpeechBubblePrefab, transform).GetComponent<UISpeechBubble>();
        speechBubble.Show(consumeItem.Character, consumeItem.Item.ItemType.ConsumeLines);
    }

    private void ShowDrivingForce(ChangeDrivingForceCommand drivingForceCommand)
    {
        // Stays at zero unless the source is an Enemy.
        var pos = Vector3.zero;

        if (drivingForceCommand.Source is Enemy)
        {
            pos = GetPosition((Enemy)drivingForceCommand.Source);
        }

        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(DrivingForcePrefab, transform);

        var view = element.GetComponent<UIDrivingForceValueView>();
        view.SetData(drivingForceCommand.DrivingForceValue);

        var canvasGroup = element.GetComponent<CanvasGroup>();

        // A CanvasGroup is added when the prefab lacks one, because the fade below needs it.
        if (canvasGroup == null)
            canvasGroup = element.AddComponent<CanvasGroup>();

        canvasGroup.alpha = 1f;

        element.transform.position = pos;

        var seq = DOTween.Sequence();

        // Timeline: punch scale over 0 to 0.5 s, move from 0.5 to 2.5 s, fade out from 1 to 2 s,
        // destroy at 3 s; DelayController is asked for 1 s.
        seq.Insert(0, element.transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f, 2));
        seq.Insert(0.5f, element.transform.DOMove(pos, 2f).SetEase(Ease.OutQuad));
        seq.Insert(1f, canvasGroup.DOFade(0f, 1f));

        seq.InsertCallback(3f, () =>
        {
            view.Destroy();
        });

        DelayController.instance.AddDelay(1f, element);
    }

    /// <summary>
    /// Runs only inside an encounter; it shows the essence value at the source when the source has
    /// a token system, otherwise at zero.
    /// </summary>
    private void ShowEssence(ChangeEssenceCommand essenceCommand)
    {
        if (!SM.GameLogic.IsEncounter())
            return;

        var pos = Vector3.zero;

        if (essenceCommand.Source is IHasTokenSystem)
            pos = GetPosition((IHasTokenSystem)essenceCommand.Source);

        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(EssencePrefab, transform);

        var view = element.GetComponent<VALSAFEN.UIEssenceValueView>();
        view.SetData(essenceCommand.EssenceValue);

        var canvasGroup = element.GetComponent<CanvasGroup>();

        if (canvasGroup == null)
            canvasGroup = element.AddComponent<CanvasGroup>();

        canvasGroup.alpha = 1f;

        element.transform.position = pos;

        var seq = DOTween.Sequence();

        // Same shape as the driving-force effect but quicker: move starts at 0.3 s and fade at 0.6
        // s, the view is destroyed at 3 s, and the registered wait is 0.5 s.
        seq.Insert(0, element.transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f, 2));
        seq.Insert(0.3f, element.transform.DOMove(pos, 2f).SetEase(Ease.OutQuad));
        seq.Insert(0.6f, canvasGroup.DOFade(0f, 1f));

        seq.InsertCallback(3f, () =>
        {
            view.Destroy();
        });

        DelayController.instance.AddDelay(0.5f, element);
    }

    /// <summary>
    /// Loot flies vertically. Inside an encounter it starts 100 units above the source and ends 100
    /// below it, and destination is not used. Outside, it starts at the party's inventory button;
    /// for a button at (1700, 80) it starts at (1700, -20) and ends at (1700, 180).
    /// </summary>
    private void ShowAddItem(clItemType item, Inventory destination, object source = null)
    {
        var pos = Vector3.zero;

        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(LootItemPrefab, transform);

        var view = element.GetComponent<VALSAFEN.UI.UIItemTypeView>();
        view.SetData(item);

        var canvasGroup = element.GetComponent<CanvasGroup>();

        // Unlike the essence and driving-force effects, no CanvasGroup is added here, so the
        // prefab must already carry one.
        canvasGroup.alpha = 1f;

        var endOffset = new Vector3(0, -100, 0);

        if (source is IHasTokenSystem)
            pos = GetPosition((IHasTokenSystem)source);

        if (!SM.GameLogic.IsEncounter())
        {
            pos = GetPosition(destination);
            endOffset = new Vector3(0, 100, 0);

            element.transform.position = pos - new Vector3(0, 100, 0);
        }
        else
        {
            element.transform.position = pos + new Vector3(0, 100, 0);
        }

        var seq = DOTween.Sequence();

        seq.Insert(0, element.transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f, 2));
        seq.Insert(0.5f, element.transform.DOMove(endOffset + pos, 2f).SetEase(Ease.OutQuad));
        seq.Insert(1f, canvasGroup.DOFade(0f, 1f));

        seq.InsertCallback(3f, () =>
        {
            view.Destroy();
        });

        DelayController.instance.AddDelay(1f, element);
    }

    /// <summary>
    /// Returns the loot button for the battle's inventory, or the map form's inventory button for
    /// the player party's inventory, and zero for anything else; these positions are not scaled by
    /// UICoef.
    /// </summary>
    private Vector3 GetPosition(Inventory inventory)
    {
        if (SM.GameLogic.IsEncounter())
        {

            if (CardBattleState.instance.Inventory == inventory)
                return BattleController.instance.LootButton.transform.position;
            else
                return Vector3.zero;
        }

        if (SM.Game.PlayerParty.Inventory == inventory)
        {
            var mapForm = VALSAFEN.GM.UIManager.GetForm<VALSAFEN.UI.UIGameCoreForm>();

            // The map form can be absent, in which case the zero position is returned.
            if (mapForm == null)
                return Vector3.zero;

            return mapForm.InventoryButton.transform.position;
        }

        return Vector3.zero;
    }

    private void ShowInspiration(GetInspirationCommand command)
    {
        // One inspiration effect per mage in the command; these elements are not destroyed here.
        foreach (var mage in command.Mages)
        {
            var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(InspiredFXPrefab, transform);

            var pos = GetPosition(mage);

            element.transform.position = pos;
        }
    }
    private void ShowEnrage(EnrageCommand command)
    {
        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(EnragedFXPrefab, transform);

        var pos = GetPosition(command.Owner);

        element.transform.position = pos;
    }

    private void ShowSpawn(SpawnEnemyCommand command)
    {
        // Waiting 0.1 s before positioning at the spawned entity.
        DOVirtual.DelayedCall(0.1f, () =>
        {
            var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(SpawnedFXPrefab, transform);

            var pos = GetPosition(command.EncounterEntity);

            element.transform.position = pos;

        });
    }

    private void ShowRetreat(RetreatEntityCommand command)
    {
        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(RetreatedFXPrefab, transform);

        var pos = GetPosition(command.Owner);

        element.transform.position = pos;
    }

    /// <summary>
    /// Starts from the destroy prefab; a Burned death type switches to the burned prefab, and a
    /// Mage owner always gets DeathFXPrefab whatever the death type.
    /// </summary>
    private void ShowDeath(EncounterDeathCommand command)
    {
        var prefab = DestoyFXPrefab;

        if (command.DeathType == GameData.DeathTypes_Obj.Destroyed)
            prefab = DestoyFXPrefab;
        else if (command.DeathType == GameData.DeathTypes_Obj.Burned)
            prefab = BurnedFXPrefab;

        if (command.Owner is Mage)
        {
            prefab = DeathFXPrefab;
        }


        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(prefab, transform);
        var pos = GetPosition(command.Owner);
        element.transform.position = pos;

        DelayController.instance.AddDelay(1f, element);
    }


    private void ShowAbsorb(AbsorbTokenCommand command)
    {
        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(AbsorbFXPrefab, transform);
        element.GetComponent<UIAbsorbTokenCommandVFXView>()?.SetData(command);

        var pos = GetPosition(command.Target);
        element.transform.position = pos;

    }

    private void ShowImmune(ImmuneTokenCommand command)
    {
        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(ImmuneFXPrefab, transform);
        element.GetComponent<UIImmuneTokenCommandView>()?.SetData(command);

        var pos = GetPosition(command.Target);
        element.transform.position = pos;
    }

    private void ShowNegated(NegateTokenCommand command)
    {
        var prefab = NegatedFXPrefab;

        // An environmental-condition source selects the dedicated negation prefab.
        if (command.Source is EnviromentalCondition)
            prefab = NegatedByECFXPrefab;

        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(prefab, transform);
        element.GetComponent<UINegateTokenCommandVFXView>()?.SetData(command);

         var pos = GetPosition(command.Target);
        element.transform.position = pos;
    }

    private void ShowReflect(ReflectTokenCommand command)
    {
        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(ReflectFXPrefab, transform);
        element.GetComponent<UIReflectTokenCommandVFXView>()?.SetData(command);

        var pos = GetPosition(command.Target);
        element.transform.position = pos;
    }

    private void ShowConvert(ConvertTokenCommand command)
    {
        var prefab = ConvertedFXPrefab;

        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(prefab, transform);
        element.GetComponent<UIConvertTokenCommandVFXView>()?.SetData(command);

        var pos = GetPosition(command.Target);
        element.transform.position = pos;
    }

    private void ShowPropagate(PropagateTokenCommand command)
    {
        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(PropagateFXPrefab, transform);
        element.GetComponent<UIPropagateTokenCommandVFXView>()?.SetData(command);

        var pos = GetPosition(command.Initiator);
        element.transform.position = pos;
    }

    private void ShowRemovedBy(RemovedByTokenCommand command)
    {
        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(RemovedByFXPrefab, transform);
        element.GetComponent<UIRemovedByTokenCommandVFXView>()?.SetData(command);

        var pos = GetPosition(command.Target);
        element.transform.position = pos;
    }

    private void ShowAddedBy(AddedByTokenCommand command)
    {
        var prefab = AddedByFXPrefab;

        // Checked in order: the internal prefab needs both a non-external command and a
        // ConditionTokenType asset; an external ConditionTokenType falls through to the later
        // tests and keeps AddedByFXPrefab unless one of them matches.
        if (!command.External && command.AddedByAsset is ConditionTokenType)
            prefab = AddedByInternalFXPrefab;

        else if (command.AddedByAsset is Trait)
            prefab = AddedByTraitFXPrefab;

        else if (command.AddedByAsset is clItemType)
            prefab = AddedByItemFXPrefab;

        else if (command.AddedByAsset is StatType)
            prefab = AddedByStatFXPrefab;

        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(prefab, transform);
        element.GetComponent<UIAddedByTokenCommandVFXView>()?.SetData(command);

        var pos = GetPosition(command.Target);
        element.transform.position = pos;
    }

    /// <summary>
    /// Overload for token holders: enemies and location entities use the VFXAnchor of their entry
    /// in AllEnemyViews, mages use their portrait, and plain characters match a mage by its
    /// Character, but only inside an encounter. Anything else stays at zero.
    /// </summary>
    private Vector3 GetPosition(IHasTokenSystem target)
    {
        var pos = Vector3.zero;

        if (target is Enemy)
        {
            var view = BattleController.instance.AllEnemyViews[(EncounterEntity)target];

            if (view != null)
            {
                pos = view.VFXAnchor.transform.position;
            }
        }
        else if (target is LocationEntity)
        {
            var view = BattleController.instance.AllEnemyViews[(EncounterEntity)target];

            if (view != null)
            {
                pos = view.VFXAnchor.transform.position;
            }
        }
        else if (target is Mage)
        {
            var mageView = BattleController.instance.Mages.Find(view => view.Data == target);

            if (mageView != null)
                pos = mageView.CharacterView.PortraitView.transform.position;
        }
        else if (target is Character && SM.GameLogic.IsEncounter())
        {

            var mageView = BattleController.instance.Mages.Find(view => view.Data?.Character == target);

            if (mageView != null)
                pos = mageView.CharacterView.PortraitView.transform.position;
        }

        // Keeps x and y, drops z, and scales by UICoef.
        return (Vector3)(Vector2)pos * UICoef;
    }

    /// <summary>
    /// Scale from a 1920x1080 reference to the current screen; on 1280x720 it is (0.667, 0.667), so
    /// a point at (960, 540) becomes (640, 360).
    /// </summary>
    private Vector2 UICoef => new Vector2(Screen.width / 1920f, Screen.height / 1080f);

    private void ShowMissed(MissSpellCommand command)
    {
        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(MissedFXPrefab, transform);

        // Only the first target receives the missed effect, so Targets must hold at least one
        // entry.
        var pos = GetPosition(command.Targets[0]);

        element.transform.position = pos;
    }

    private void ShowWrongTarget(ChooseTargetCommand command)
    {
        var element = VALSAFEN.GM.UIManager.CreateElementFromPrefab(WrongTagetFXPrefab, transform);

        var pos = GetPosition(command.Targets[0]);

        element.transform.position = pos;
    }

    /// <summary>
    /// Main position lookup. With tokenAdd true it returns the entity's general anchor; with false
    /// it looks for the view of tokenType and falls back to the token system view. Objects whose
    /// view is not found, and types not listed, give zero, which stays zero after scaling.
    /// </summary>
    public Vector3 GetPosition(object obj, ConditionTokenType tokenType = null, bool tokenAdd = true)
    {
        var pos = Vector3.zero;

        if (obj is Enemy)
        {
            var enemyView = BattleController.instance.Enemies.Find(view => view.Data == obj);
            // Enemies without an EncounterObject keep the zero position.
            if (enemyView?.EncounterObject != null)
            {
                if (tokenAdd)
                {
                    pos = enemyView.VFXAnchor.transform.position;
                }
                else
                {
                    var tokenView = enemyView.TokenSystemView.TokenGroup.ViewsList.Find(view => view.Data.Type == tokenType);

                    if (tokenView != null)
                        pos = tokenView.transform.position;
                    else
                        pos = enemyView.TokenSystemView.transform.position;
                }
            }
        }
        else if (obj is LocationEntity)
        {
            UIEncounterEntityView locationView = BattleController.instance.Enemies.Find(view => view.Data == obj) as UIEncounterEntityView;
            if (locationView?.EncounterObject != null)
            {
                if (tokenAdd )
                {
                    // Location entities use their EncounterObject's position, not a VFXAnchor.
                    pos = locationView.EncounterObject.transform.position;
                }
                else
                {
                    var tokenView = locationView.TokenSystemView.TokenGroup.ViewsList.Find(view => view.Data.Type == tokenType);

                    if (tokenView != null)
                        pos = tokenView.transform.position;
                    else
                        pos = locationView.TokenSystemView.transform.position;
                }
            }
        }
        else if (obj is Mage)
        {
            var mage = BattleController.instance.Mages.Find(view => view.Data == obj);

            if(mage?.CharacterView?.PortraitView != null)
            {
                if (tokenAdd)
                {
                    pos = mage.CharacterView.PortraitView.transform.position;
                }
                else
                {
                    var tokenView = (UIConditionTokenView)mage.TokenSystemView.TokenGroup.ViewsList.Find(view => view.Data.Type == tokenType);
                    // For mages a token may be shown as a progress bar instead of a token view;
                    // its last element is used, with the token system view as the last fallback.
                    var progressView = (UIConditionTokenProgressView)mage.CharacterView.TokenProgressViews.Find(view => view?.Data?.Type == tokenType);
                    if (tokenView != null)
                        pos = tokenView.transform.position;
                    else if (progressView != null)
                    {
                        var element = progressView.Elements.LastOrDefault();

                        if (element != null)
                            pos = element.transform.position;
                        else
                            pos = mage.TokenSystemView.transform.position;
                    }
                    else
                        pos = mage.TokenSystemView.transform.position;
                }
            }
        }
        else if(obj is Character character)
        {
            // Inside an encounter the battle position is taken first. It is divided by UICoef
            // because both overloads already scale their result and the return below scales again;
            // a party view found next still overrides it.
            if (SM.GameLogic.IsEncounter())
            {
                pos = (Vector3)((Vector2)GetPosition(character) / UICoef);
            }


            var gameCoreForm = VALSAFEN.GM.UIManager.GetForm<VALSAFEN.UI.UIGameCoreForm>();

            // The pointmen group is preferred over the general characters group when both contain
            // the character.
            var mageView = gameCoreForm?.PartyView?.GetComponent<UIPointMenController>()?.PointmenCharactersGroup?.ViewsList?.Find(view => view.Data == character) as VALSAFEN.UI.UICharacterView;

            var characterView = gameCoreForm?.PartyView?.CharactersGroup?.ViewsList?.Find(view => view.Data == character) as VALSAFEN.UI.UICharacterView;

            if (mageView != null)
                pos = mageView.PortraitView.transform.position;
            else if (characterView?.PortraitView != null)
                pos = characterView.PortraitView.transform.position;
        }
        else if(obj is SpellScheme spell)
        {
            // Finds the mage whose spell scheme view shows this scheme and uses that view's
            // position.
            var schemeView = BattleController.instance.Mages.Find(view => view.SpellSchemeView.Data == spell)?.SpellSchemeView;

            if(schemeView != null)
                pos = schemeView.transform.position;
        }
        else if (obj is EncounterModifier encounterModifier)
        {
            // Finds the environmental effect whose condition type lists this modifier among its
            // Modifiers.
            var envView = BattleController.instance.EnviromentalEffectGroup?.ViewsList?.Find(view => view.Data?.Type is EnviromentalConditionType conditionType && conditionType.Modifiers?.Contains(encounterModifier) == true);

            if(envView != null)
                pos = envView.transform.position;
        }
       

        return (Vector3)(Vector2)pos * UICoef;
    }

    private void OnDestroy()
    {
        GameLogic.OnCommandExecute -= OnCommandExecute;
    }
}
