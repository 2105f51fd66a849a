/*
 * Shows one RSS post by filling header and description views, downloading the post's image into a
 * sprite, and opening the post's link when the attached Button is clicked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
    public class UIRssView : UIBaseDataView<RssFeed.RssPost>
    {
        public Button Button;
        public UIImageView Image;
        public UIBaseView Header;
        public UIBaseView Description;

        void Awake()
        {
            // Replaces any inspector-assigned Button with the one on this GameObject, which may be
            // null.
            Button = GetComponent<Button>();
            // Clearing listeners first keeps OnClick registered only once.
            Button?.onClick.RemoveAllListeners();
            Button?.onClick.AddListener(OnClick);
        }

        void OnClick()
        {
            // A post without a link makes the click do nothing.
            if (!string.IsNullOrEmpty(this.Data.Link))
            {
                Application.OpenURL(this.Data.Link);
            }
        }

        public override void InitData()
        {
            base.InitData();
            Header?.SetValue(this.Data.Title);
            Description?.SetValue(this.Data.Description);
            // The image loads in a coroutine, so the text appears before the download finishes.
            StartCoroutine(LoadImage());
        }

        IEnumerator LoadImage()
        {
            if(this.Data.Image.IsNullOrEmpty() == false)
            {
                
                var www = new WWW(this.Data.Image);
                yield return www;

                if(Image != null &&  www.texture != null)
                { 
                    // The rect spans the whole texture, and the pivot (0,0) is its bottom-left
                    // corner.
                    Image.SetImage(Sprite.Create(www.texture,
                    new Rect(0, 0, www.texture.width, www.texture.height),
                    new Vector2(0, 0)));
                }
            }
        }
    }
}
