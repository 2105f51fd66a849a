/*
 * Shows one Stat: its type view, the current value as text and on a 0 to 10 progress bar, the
 * potential and nominal values, and the traits that modify it. An optional Character, given
 * through SetData or SetCharacter, switches the current value to the character's computed stat and
 * enables a gendered value name. InitData subscribes to changes of the stat's Value so the current
 * value redraws, and each teardown path disposes that subscription.
 */
using System.Collections.Generic;
using LogicEngine;
using Sirenix.OdinInspector;
using UniRx;

namespace VALSAFEN.UI {
    public class UIStatView : UIBaseDataView<Stat> {
        public UIStatTypeView StatTypeView;
        public UISliderController CurrentProgressBar;

        public UITextView StatValueNameText;
        public UITextView CurrentStatValueText;
        public UITextView PotentialStatValueText;
        public UITextView NominalStatValueText;

        public UITraitsGroup TraitsGroup;

        private LogicEngine.Character _character;

        /// <summary>
        /// Feeds an Odin inspector dropdown that lists each stat type by its editor name, with its
        /// ID as the value.
        /// </summary>
        public override IList<ValueDropdownItem<long>> IDs() {
            ValueDropdownList<long> drop = new ValueDropdownList<long>();
            foreach (StatType item in LogicEngine.GameData.Stats) {
                drop.Add(item.EditorObjectName, item.ID);
            }
            return drop;
        }

        StatType _statType => Data == null ? null : Data.Type;

        public override void SetData(object data) {
            base.SetData(data);
            // Only stored here. InitData and SetValue read it, so it has to be set before the data
            // is drawn to take effect.
            if (data is LogicEngine.Character character) {
                SetCharacter(character);
            }
        }

        public override void InitData() {
            base.InitData();

            StatTypeView?.SetData(_statType);
            CurrentProgressBar?.SetRange(0, 10f);

            if (Data == null) return;

            if (Data != null) {
                // UniRx polls Value every frame and calls SetValue when it changes; the
                // subscription is also added to the game manager's shared disposable set.
                _ValueChangeSubscribe = Data.ObserveEveryValueChanged(stat => stat.Value).Subscribe(i => {
                    SetValue();
                });
                GM.GameManager.CompositeDisposable.Add(_ValueChangeSubscribe);
            }

            SetValue();

            if (TraitsGroup != null) {
                // Set before CreateGroup so the new trait views can be ordered by it.
                TraitsGroup.SortingComparison = SortModifiers;
                TraitsGroup.CreateGroup(Data.ModifierTraits);

                // Inside each trait view, stat entries of other stat types are hidden, so only
                // this stat's change stays visible.
                foreach (UIBaseDataView<LogicEngine.Trait> item in TraitsGroup.ViewsList) {
                    ((UITraitView)item).StatIntGroup.ViewsList.ForEach(dataView => {
                        if (dataView.Data.Type != Data.Type) {
                            dataView.Hide();
                        }
                    });
                }

                TraitsGroup.SetVisible(!Data.ModifierTraits.IsNullOrEmpty(), false);
            }

            PotentialStatValueText?.SetValue(Data.Potential);
            NominalStatValueText?.SetValue(Data.Value);

            if (_character != null) {
                StatValueNameText?.SetID(Data.GetTag(_character.Gender));
            }
        }

        /// <summary>
        /// Sorts descending by each trait's first stat change: x=2 and y=5 give 3, so y comes
        /// first. Each trait needs at least one ChangeStat entry.
        /// </summary>
        private int SortModifiers(Trait x, Trait y) {
            return y.ChangeStat[0].Value - x.ChangeStat[0].Value;
        }

        private System.IDisposable _ValueChangeSubscribe;

        internal override void DataEventsUnsubscribe() {
            base.DataEventsUnsubscribe();
            _ValueChangeSubscribe?.Dispose();
        }

        public override void Destroy() {
            base.Destroy();
            _ValueChangeSubscribe?.Dispose();
        }

        public override void OnDestroy() {
            base.OnDestroy();
            _ValueChangeSubscribe?.Dispose();
        }

        public void SetCharacter(LogicEngine.Character character) {
            _character = character;
        }

        public void SetValue() {
            if (Data == null) {
                return;
            }

            // With a character, the character's own value for this stat type is shown; otherwise
            // the stat's stored Value is shown.
            if (_character != null) {
                int value = _character.GetStatValue(Data.Type);
                CurrentStatValueText?.SetValue(value);
                CurrentProgressBar?.SetValue(value);
            }
            else {
                CurrentStatValueText?.SetValue(Data.Value);
                CurrentProgressBar?.SetValue(Data.Value);
            }
        }

        public override void OnTooltipShow(UIBaseTooltipTarget t) {
            base.OnTooltipShow(t);

            if (Data == null) {
                return;
            }
            Tooltip.SetData(new TextTooltip() {
                HeaderID = Data.Type.Name_TagID,
                DescriptionID = Data.Type.Description_TagID,
            });

            UIStatView stat = UITooltipController.instance?.Content?.GetComponentInChildren<UIStatView>();
            // The character is passed before the data, so the tooltip's nested stat view already
            // has it when it receives the stat.
            if (stat != null) {
                stat.SetCharacter(_character);
                stat.SetData(Data);
            }
        }
    }
}
