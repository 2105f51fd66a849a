/*
 * Shows one story choice: its text, an optional driving force, an optional required item and the
 * abilities of the action that follows. InitData hides the sections a choice does not have. If the
 * player party fails the choice's IsAvailable check, it disables the button and shows a cross over
 * the item.
 */
namespace VALSAFEN.UI
{
    using LogicEngine;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class UIStoryChoiceView : UIBaseDataView<StoryChoice>
    {
        [AutoReference]
        public UITextView ChoiceText;
        public GameObject DrivingForce;
        public UIDrivingForceView DrivingForceView;
        public UIAbilityGroup AbilityGroup;
        public UIPrefabView AbilityPrefab;
        public UIItemTypeView ItemView;
        public GameObject ItemObject;
        public GameObject ItemCross;
        public override void InitData()
        {
            base.InitData();
            ChoiceText.SetID(Data.Description_TagID);

            if (Data.DrivingForce != null)
            {
                DrivingForceView.SetData(Data.DrivingForce);
            }
            else
            {
                DrivingForce.SetActive(false);
            }

            if(Data.RequiredItemType != null)
            {
                ItemView.SetData(Data.RequiredItemType);
                if (!Data.IsAvailable(SM.Game.PlayerParty))
                {
                    GetComponent<UnityEngine.UI.Button>().interactable = false;
                    ItemCross.SetActive(true);
                }
            }
            else
            {
                ItemObject.SetActive(false);
            }
            CreateAbilities();
        }

        private void CreateAbilities()
        {
            var list = GetAbilities();
            // If the follow-up is not an action, there are no abilities and the ability group
            // stays as it was.
            if (list == null)
                return;
            AbilityGroup?.CreateGroup(list);
            if(AbilityPrefab != null)
            {
                // The prefab shows the first ability whose type ID has an entry in its data set.
                foreach (var item in list)
                {
                    if (AbilityPrefab.PrefabDataSet.HasData(item.Type.ID))
                    {
                        AbilityPrefab.SetID(item.Type.ID);
                        break;
                    }
                }
            }
        }

        private List<Ability> GetAbilities()
        {
            // The follow-up line is used directly if it is an action; if it is a story, its first
            // line is used; anything else gives null.
            BaseStoryLine nextline = Data.NextLine;
            ActionLine actionLine = null;
            if(nextline is ActionLine line)
            {
                actionLine = line;
            }
            else if(nextline is Story story)
            {
                actionLine = story.StoryLines[0] as ActionLine;
            }

            if(actionLine != null)
            {
                return actionLine.Abilities;
            }
            return null;
        }
    }
}
