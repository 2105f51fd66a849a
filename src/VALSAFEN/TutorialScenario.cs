/*
 * Scenario step that shows or hides the tutorial notification form. A TutorialID of 0 hides the
 * existing form, if any; any other ID opens the form with that text ID. The step finishes right
 * after showing the form. With PosID 1, the form is then anchored and pivoted to the bottom-left
 * and placed at (100, 100).
 */
using DeExtensions;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    class TutorialScenario : BaseScenario
    {
        /// <summary>
        /// ID of the tutorial text
        /// </summary>
        public long TutorialID;

        /// <summary>
        /// ID of Position
        /// 1 - BottomLeft
        /// </summary>
        public int PosID;

        public TutorialScenario(long tutorialID = 0, int position = 0)
        {
            TutorialID = tutorialID;
            PosID = position;
        }
        
        public override void Play()
        {
            base.Play();
            
            if (TutorialID == 0)
            {
                GM.UIManager.GetForm<UITutorialNotificationForm>()?.Hide();
                Finish();
                return;
            }
            
            UITutorialNotificationForm tutorialForm = GM.UIManager.CreateForm<UITutorialNotificationForm>();
            tutorialForm.Show(TutorialID);
            Finish();

            if (PosID == 1)
            {
                RectTransform rect = tutorialForm.transform.GetComponent<RectTransform>();
                rect.SetAnchor(AnchorPresets.BottomLeft, 0, 0);
                rect.SetPivot(PivotPresets.BottomLeft);
                // Set after the pivot change, so the form's bottom-left corner lands at world
                // position (100, 100).
                rect.position = new Vector3(100, 100);
            }
        }

        public override void OnCommandExecute(ICommand command)
        {
        }
        
        /// <summary>
        /// Accepts every command while this step is active.
        /// </summary>
        public override bool CanExecuteCommand(ICommand command)
        {
            return true;
        }
    }
}
