/*
 * Announces an injury trait added to a character. When the command carries an injury trait, Show
 * plays a sound and binds the character and trait views; any other trait hides the form instead.
 */
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;


    public class UINewInjuryNotification : UIForm
    {
        public UITextView Header;
        public UITextView Description;
        public UICharacterView CharacterView;
        public UIInjuryTraitView injuryTraitView;

        public void Show(AddTraitCommand addTraitCommand)
        {
            if (addTraitCommand.Trait is InjuryTrait injuryTrait)
            {
                base.Show();
                GM.AudioManager.PlaySFX("Injury_Gain");
                // The description is set only for Damage or Acid sources; any other source leaves
                // the text as it was.
                if (addTraitCommand.Source is ConditionTokenType conditionTokenType)
                {
                    if (conditionTokenType == GameData.ConditionTokens_Obj.Damage)
                    {
                        Description.SetID(6907966404537103234L);
                    }
                    else if (conditionTokenType == GameData.ConditionTokens_Obj.Acid)
                    {
                        Description.SetID(6720976099016782277L);
                    }
                }
                CharacterView?.SetData(addTraitCommand.Character);
                injuryTraitView?.SetData(injuryTrait);
            }
            else
            {
                Hide();
            }
        }
    }
