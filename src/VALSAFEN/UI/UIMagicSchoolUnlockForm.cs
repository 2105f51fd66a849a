/*
 * Lets a character unlock a new spell school. Show stores the character and calls Refresh. Refresh
 * lists every spell class, marks the classes any party member already has and shows the first
 * essence score. Clicking a row tries to unlock that school's first start spell; if that works,
 * the school is added, OnSpellClassUnlocked is raised and the form hides.
 */
namespace VALSAFEN.UI
{
    using LogicEngine;
    using System;
    using System.Linq;

    public class UIMagicSchoolUnlockForm : UIForm
    {
        public Character Character
        {
            get;
            private set;
        }
        public UISpellSchoolItemGroupView GroupView;
        public UIEssenceValueView EssenceView;

        public Action<SpellClass> OnSpellClassUnlocked;

        private SpellClass[] Schools;

        public override void Init()
        {
            base.Init();
            if (GroupView != null)
            {
                GroupView.OnClickItem = UnlockSpellSchool;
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

        public void Refresh()
        {
            Schools = GameData.SpellClasses.ToArray();
            GroupView?.SetDataList(Schools.Select(spellclass => new SpellSchoolItem
            {
                Character = Character,
                SpellClass = spellclass,
                IsPresentInParty = SM.Game.PlayerParty.Members.Cast<Character>().Any(character => character.SpellSystem.SpellClasses.Contains(spellclass))
            }).ToList());
            // Only index 0 of EssenceScore is shown.
            EssenceView?.SetData(SM.Game.ScoreContainer.EssenceScore[0]);
        }

        public void UnlockSpellSchool(SpellSchoolItem spellschool)
        {
            // If UnlockSpell returns false, nothing changes and the form stays open.
            if (Character.UnlockSpell(spellschool.SpellClass.StartSpells.First()))
            {
                Character.SpellSystem.AddSpellClass(spellschool.SpellClass);
                OnSpellClassUnlocked?.Invoke(spellschool.SpellClass);
                Hide();
            }
        }

        public void Show(Character character)
        {
            Show(false);
            Character = character;
            Refresh();
        }
    }
}
