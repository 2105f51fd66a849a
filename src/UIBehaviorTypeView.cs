/*
 * View of a creature party's movement behaviour, whose data is the integer value of an
 * eMoveBehaviour. Passing a CreatureParty to SetData subscribes to changes of its base behaviour
 * and its override. SetData then re-enters itself with the behaviour to show, where an active
 * override wins over the base type. InitData uses that integer for the icon and prefab and maps it
 * to fixed name and description tag IDs, and the texts and the tooltip share _variables for
 * placeholder values.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN.UI;
using UniRx;
using UnityEngine;

public class UIBehaviorTypeView : UIBaseDataView<int> {
    public UIImageView Icon;
    public UITextView Name;
    public UITextView Description;
    public UIPrefabView PrefabView;


    /// <summary>
    /// Holds the polling subscriptions; it is disposed in Destroy and is also registered with the
    /// game manager's composite disposable.
    /// </summary>
    CompositeDisposable _disposable = new CompositeDisposable();

    CreatureParty _creatureParty;
    Dictionary<string, Func<string>> _variables;

    public override void SetData(object data) {
        base.SetData(data);

        if (data == null) {
            return;
        }

        // Rebuilt on every non-null SetData. The lambdas read _creatureParty when the text is
        // formatted, so "power" follows the current override: a duration of 5 gives "5", and no
        // override gives "0".
        _variables = new Dictionary<string, Func<string>> {
            {
                "days", () => {
                    return "";
                }
            }, {
                "power", () => {
                    return (_creatureParty?.BehaviourController?.OverrideBehaviour?.Duration ?? 0).ToString();
                }
            }
        };

        if (data is CreatureParty creatureParty) {
            _creatureParty = creatureParty;
            
            // ObserveEveryValueChanged checks the property each frame and emits whenever it
            // differs from the last value seen.
            _disposable.Add(
                _creatureParty.BehaviourController.ObserveEveryValueChanged(controller => controller.MoveBehaviourType).Subscribe
                    (OnBehaviorTypeChange));
            _disposable.Add(
                _creatureParty.BehaviourController.ObserveEveryValueChanged(controller => controller.OverrideBehaviour)
                    .Subscribe(OnOverrideBehaviour));
            
            VALSAFEN.GM.GameManager.CompositeDisposable.Add(_disposable);
            // An override replaces the base type for display; for example, base Attack with a Fear
            // override shows Fear.
            int shownBehaviour = (int)_creatureParty.BehaviourController.MoveBehaviourType;
           
            if (_creatureParty.BehaviourController.OverrideBehaviour != null) {
                shownBehaviour = (int)_creatureParty.BehaviourController.OverrideBehaviour.Behaviour;
               
            }

            // Re-enters with an int, which is not a CreatureParty, so no further subscriptions are
            // made.
            SetData(shownBehaviour, true);
        }
    }

    void OnOverrideBehaviour(OverrideBehaviour behaviour) {
    }
    
    public override void Destroy() {
        base.Destroy();
        _disposable?.Dispose();
    }

    void OnBehaviorTypeChange(eMoveBehaviour behaviour) {
        // Only a change of the base type reaches here, and it is compared with the shown value,
        // which may come from the override.
        if ((int)behaviour == Data) {
            return;
        }
        
        int shownBehaviour = (int)_creatureParty.BehaviourController.MoveBehaviourType;
        
        if (_creatureParty.BehaviourController.OverrideBehaviour != null) {
            shownBehaviour = (int)_creatureParty.BehaviourController.OverrideBehaviour.Behaviour;

        }
        
        SetData(shownBehaviour, true);
        Show();
    }

    public override void InitData() {
        base.InitData();

        Icon?.SetID(Data);
        Name?.SetID(GetNameTag(Data), _variables);
        Description?.SetID(GetDescrTag(), _variables);
        PrefabView?.SetID(Data);
    }

    /// <summary>
    /// Returns a fixed localization tag for each listed behaviour and 0 for any other value. Being
    /// static, it needs no instance.
    /// </summary>
    public static long GetNameTag(int data) {
        switch ((eMoveBehaviour)data) {
            case eMoveBehaviour.None:
                return 1594054854048296661;
            case eMoveBehaviour.RandomWandering:
                return 6205741186994089701;
            case eMoveBehaviour.Fear:
                return 441134122529533679;
            case eMoveBehaviour.Target:
                return 5034263670388372246;
            case eMoveBehaviour.Attack:
                return 1594055252500229863;
            case eMoveBehaviour.Protection:
                return 9211613446888962187;
        }

        return 0;
    }

    long GetDescrTag() {
        switch ((eMoveBehaviour)Data) {
            case eMoveBehaviour.None:
                return 8511583942725218009;
            case eMoveBehaviour.RandomWandering:
                return 513191949590277881;
            case eMoveBehaviour.Fear:
                return 1017594885162741489;
            case eMoveBehaviour.Target:
                return 1143153605003195160;
            case eMoveBehaviour.Attack:
                return 6782202051206328041;
        }

        return 0;
    }

    public override void OnTooltipShow(UIBaseTooltipTarget t) {
        base.OnTooltipShow(t);

        Tooltip.SetData(new TextTooltip {
            HeaderID = GetNameTag(Data),
            DescriptionID = GetDescrTag(),
            Variables = _variables
        });
    }
}
