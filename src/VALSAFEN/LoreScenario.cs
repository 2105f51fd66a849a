/*
 * Scenario step that opens a chapter intro or outro form for a name text ID and a description text
 * ID. It stays active until that form hides. While it plays, it allows every command and does
 * nothing when one executes.
 */
using UnityEngine;
using LogicEngine;
using PathologicalGames;

namespace VALSAFEN
{
    internal class LoreScenario : BaseScenario
    {
        #region Properies & Variables
        public long Name_TagID;
        public long Descr_TagID;
        /// <summary>
        /// True picks UIChapterIntroForm and false picks UIChapterOutroForm; both are given the
        /// same two IDs.
        /// </summary>
        public bool IsIntro = true;
        #endregion

        #region Engine methods

        public LoreScenario(long name_TagID, long descr_TagID, bool isIntro = true)
        {
            Name_TagID = name_TagID;
            Descr_TagID = descr_TagID;
            IsIntro = isIntro;
        }

        #endregion

        #region Public

        public override void Play()
        {
            base.Play();
            if(IsIntro)
            {
                UIChapterIntroForm form =  GM.UIManager.CreateForm<UIChapterIntroForm>(null);
                form.Show(Name_TagID, Descr_TagID);
                // Finish is tied to the form's OnHide, so the scenario ends only when the form is
                // hidden and not when Play returns.
                form.OnHide += Finish;
            }
            else
            {
                UIChapterOutroForm form =  GM.UIManager.CreateForm<UIChapterOutroForm>(null);
                form.Show(Name_TagID, Descr_TagID);
                form.OnHide += Finish;
            }
            
        }

        public override void OnCommandExecute(ICommand command)
        {
            
        }

        public override bool CanExecuteCommand(ICommand command)
        {
            return true;
        }

        #endregion
    }
}
