using UnityEngine.UI;

namespace VALSAFEN.UI
{
    /// <summary>
    /// A view that is pressed through the Button on the same object.
    /// </summary>
    public class UIViewButton : UIBaseElement
    {
        public Button Button;

        public override void Init()
        {
            base.Init();
            if (Button == null)
            {
                Button = GetComponent<Button>();
            }
        }
    }
}
