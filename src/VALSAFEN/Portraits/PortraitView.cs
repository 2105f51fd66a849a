/*
 * Shows a disciple's portrait sprite. If none exists yet, it asks PortraitGenerator to build one
 * and assigns the sprite in the callback.
 */
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.Portraits
{
    public class PortraitView : UIBaseDataView<DisciplePortraitData>
    {
        public Image PortraitImage;
        public UIImageView ImageView;

        public override void InitData()
        {
            base.InitData();
            PortraitImage.sprite = Data.Portrait;
            if (Data.Portrait == null)
            {
                PortraitGenerator.CreatePortrait(Data.Data, id =>
                {
                    // The image may be destroyed before generation ends, so the callback checks it
                    // first.
                    if (PortraitImage != null)
                    {
                        PortraitImage.sprite = Data.Portrait;
                    }

                    ImageView?.SetID(Data.ID);
                });
            }
        }
    }
}
