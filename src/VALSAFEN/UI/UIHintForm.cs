/*
 * Hint popup form: Show opens the form and then fills HintView, when it is assigned, with the
 * given HintData.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
    public class UIHintForm : UIForm
    {
        public UIHintView HintView;

        public void Show(HintData data)
        {
            base.Show();

            if (HintView != null)
            {
                HintView.SetData(data, true);
            }
        }
    }
}
