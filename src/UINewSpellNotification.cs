/*
 * Shows a notification for a learned spell by binding the spell from the command to the spell type
 * view.
 */
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;


    public class UINewSpellNotification : UIForm
    {
        public UITextView Header;
        public UITextView Description;
        public UISpellTypeView SpellTypeView;

        public void Show(LearnSpellCommand learnSpellCommand)
        {
            base.Show();
            SpellTypeView?.SetData(learnSpellCommand.Spell);
        }
    }
