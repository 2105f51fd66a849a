/*
 * Lets the player pick one of four spell schools for a character. Show fills the group view with
 * one SpellSchoolItem per school and marks the schools that a roster entry already uses. Picking a
 * school hides the form and passes the item to OnSpellClassSelected. Each row's tree button opens
 * a spell tree form.
 */
namespace VALSAFEN.UI
{
    using LogicEngine;
    using System;
    using System.Linq;

    public class UIMagicSchoolSelectionForm : UIForm
    {
        public UISpellSchoolItemGroupView GroupView;
        public Action<SpellSchoolItem> OnSpellClassSelected;

        /// <summary>
        /// Set by Show and used when a spell tree is opened.
        /// </summary>
        private Character Character;
        private SpellClass[] Schools;

        public override void Init()
        {
            base.Init();
            if (GroupView != null)
            {
                GroupView.OnSelectItem = SpellSchoolSelected;
                // Runs for each created row and wires its tree button to open that row's school.
                GroupView.OnCreateItem = baseview =>
                {
                    var view = baseview as UISpellSchoolItemView;
                    if (view?.SpellTreeButton != null)
                    {
                        view.SpellTreeButton.onClick.AddListener(() => ShowSpellTree(view.Data.SpellClass));
                    }
                };
            }
        }

        private void ShowSpellTree(SpellClass spellClass)
        {
            GM.UIManager.CreateForm<UISpellTreeForm>(null).Show(Character, spellClass);
        }

        public void SpellSchoolSelected(SpellSchoolItem spellschool)
        {
            Hide();
            OnSpellClassSelected?.Invoke(spellschool);
        }

        public void Show(Character character, System.Collections.Generic.List<MulliganItem> roster)
        {
            Show(false);
            Character = character;

            // The list shows the schools in this fixed order.
            Schools = new SpellClass[]
            {
                GameData.SpellClasses_Obj.DamageClass,
                GameData.SpellClasses_Obj.FireClass,
                GameData.SpellClasses_Obj.FrostClass,
                GameData.SpellClasses_Obj.FearClass,
            };

            // With a null roster, IsPresentInParty is false for every school.
            GroupView?.SetDataList(Schools.Select(spellclass => new SpellSchoolItem
            {
                Character = character,
                SpellClass = spellclass,
                IsPresentInParty = roster != null && roster.Any(item => item.SpellClass == spellclass),
            }).ToList());
        }
    }
}
