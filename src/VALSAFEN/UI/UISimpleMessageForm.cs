/*
 * A basic message form with a title, description, image and button fields.
 */
using UnityEngine;
using UnityEngine.UI;


namespace VALSAFEN.UI
{
    public class UISimpleMessageForm : UIForm
    {
        public UITextView Title;
        public UITextView Description;
        public UIImageView Image;
        public UIButton Button;

        public void Show()
        {
            base.Show();
        }
    }
}
