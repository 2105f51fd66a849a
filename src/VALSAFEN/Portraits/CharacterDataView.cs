/*
 * Fills a portrait card from a CharacterData: the portrait sprite, and a name that prefers
 * CustomName over the character's own Name. When no portrait exists yet, it requests generation,
 * and the callback re-reads Data.Portrait once the generator reports back.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.Portraits
{
    public class CharacterDataView : VALSAFEN.UI.UIBaseDataView<CharacterData>
    {
        public Image PortraitImage;
        public UITextView CharacterName;

        public override void InitData()
        {
            base.InitData();
            
            PortraitImage.sprite = Data.Portrait;
            if (Data.CustomName.IsNullOrEmpty())
            {
                CharacterName.SetValue(Data.Character.Name);
            }
            else
            {
                CharacterName.SetValue(Data.CustomName);
            }

            if (Data.Portrait == null)
            {
                PortraitGenerator.CreatePortrait(Data.Character.GetPortraitData(), (id) =>
                {
                    PortraitImage.sprite = Data.Portrait;
                });
            }
        }
    }
}
