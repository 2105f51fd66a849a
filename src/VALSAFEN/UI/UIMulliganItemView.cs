/*
 * Shows one MulliganItem, a generated character with a spell school, and lets the player reroll or
 * edit it. InitData generates a character and keeps the item's school. Reroll generates a new
 * character with a random school. The other buttons change the portrait and name, pick a school or
 * driving force through selection forms, or open the spell tree. Each edit writes into Data and
 * refreshes the matching subview.
 */
namespace VALSAFEN.UI
{
    using LogicEngine;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class UIMulliganItemView : UIBaseDataView<MulliganItem>
    {
        public UICharacterView CharacterView;
        public UIButton RerollButton;
        public UIButton RerollPortraitButton;
        public UISpellClassView SpellClassView;
        public UIButton SelectSpellClassButton;
        public UIButton SelectDrivingForceButton;
        public UIButton SpellTreeButton;

        public override void Init()
        {
            base.Init();
            RerollButton?.onClick.AddListener(RegenerateCharacter);
            RerollPortraitButton?.onClick.AddListener(GeneratePortrait);
            SelectSpellClassButton?.onClick.AddListener(SelectSpellClass);
            SelectDrivingForceButton?.onClick.AddListener(SelectDrivingForce);
            SpellTreeButton?.onClick.AddListener(ShowSpellTree);
        }

        public void ShowSpellTree()
        {
            GM.UIManager.CreateForm<UISpellTreeForm>(null).Show(CharacterView.Data, SpellClassView.Data, "Mulligan");
        }

        private void SelectSpellClass()
        {
            var form = GM.UIManager.CreateForm<UIMagicSchoolSelectionForm>(null);
            // The callback writes the chosen school into Data and redraws SpellClassView;
            // Data.Roster is passed so the form can mark schools already in use.
            form.OnSpellClassSelected = (school) =>
            {
                Data.SpellClass = school.SpellClass;
                SpellClassView?.SetData(Data.SpellClass);
            };
            form.Show(CharacterView.Data, Data.Roster);
        }

        private void SelectDrivingForce()
        {
            var form =  GM.UIManager.CreateForm<UIDrivingForceSelectionForm>(null);
            form.OnDrivingForceSelected = (force) =>
            {
                Data.Character.DrivingForce = force;
                CharacterView?.DrivingForceView?.SetData(force);
            };
            form.Show(false);
        }

        public override void InitData()
        {
            base.InitData();
            GenerateCharacter(true);
        }

        private void GeneratePortrait()
        {
            // Switches gender, then makes a new name and face to match and rebuilds the portrait;
            // stats and school stay the same.
            var character = Data.Character;
            CharacterGenerator.ChangeGender(character);
            CharacterGenerator.GenerateName(character);
            CharacterGenerator.GenerateFace(character);
            CharacterView.SetData(character);
            CharacterView.PortraitView?.CreatePortrait();
        }

        public void RegenerateCharacter()
        {
            GenerateCharacter(false);
        }

        public void GenerateCharacter(bool keepSchool)
        {
            // Each call builds a new character from the default template. If a character already
            // exists, its modifiers are removed and its face, name, gender and ID carry over, so a
            // reroll changes stats but keeps the identity.
            Character pc = Data.Character;
            var character = CharacterGenerator.GenerateCharacter(GameData.NewCharacters_Obj.DefaultCharacter);
            if(pc != null)
            {
                pc.RemoveAllModifiers();
                character.Face = pc.Face;
                character.Name_TagID = pc.Name_TagID;
                character.Gender = pc.Gender;
                character.ID = pc.ID;
            }
            Data.Character = character;
            CharacterView?.SetData(Data.Character);

            // InitData passes true, so the existing school survives the first build; a reroll
            // picks one of the four schools at random.
            if (!keepSchool)
            {
                var spellClasses = new SpellClass[]
                {
                    GameData.SpellClasses_Obj.FireClass,
                    GameData.SpellClasses_Obj.FrostClass,
                    GameData.SpellClasses_Obj.DamageClass,
                    GameData.SpellClasses_Obj.FearClass,
                };
                Data.SpellClass = spellClasses.PickRandom();
            }
            SpellClassView?.SetData(Data.SpellClass);
        }
    }
}
