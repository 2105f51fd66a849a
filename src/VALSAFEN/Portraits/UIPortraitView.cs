/*
 * Shows a character's portrait in a UI image and asks PortraitGenerator to build it when no sprite
 * is stored. The view remembers the ID it shows and ignores generation results and
 * OnPortraitChanged events for other IDs. It subscribes to that event in Init and unsubscribes in
 * Destroy.
 */
using DG.DeExtensions;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN.Portraits
{
    public class UIPortraitView : UIBaseElement
    {
        public UIImageView ImageView;

        private long portraitID;
        private Character _character;

        /// <summary>
        /// Cleared in Destroy, so generation callbacks that arrive afterwards do nothing.
        /// </summary>
        System.Action<long> OnPortraitGenerationComplete;
        
        public override void Init()
        {
            base.Init();
            if(_character!=null) Set(_character);
            if (_character != null) Set(_character);
            OnPortraitGenerationComplete = PortraitGenerationComplete;
            GM.EventManager.OnPortraitChanged += OnPortraitChanged;
        }

        public override void Destroy()
        {
            base.Destroy();
            OnPortraitGenerationComplete = null;
            GM.EventManager.OnPortraitChanged -= OnPortraitChanged;
        }

        public void Set(Character character)
        {
            _character = character;
            portraitID = _character.ID;
            Set(portraitID);
        }

        /// <summary>
        /// A stored sprite is shown at once with full alpha. Otherwise generation is requested, and
        /// PortraitGenerationComplete fills the image once the matching ID finishes.
        /// </summary>
        void Set(long ID)
        {
            portraitID = ID;
            var s = PortraitGenerator.GetPortrait(portraitID);
            if (s == null)
            {
                PortraitGenerator.CreatePortrait(_character, id => OnPortraitGenerationComplete?.Invoke(id));
                CreatePortrait();
                return;
            }
            ImageView?.SetImageImmediate(s);
            ImageView?.Image?.SetAlpha(1);
        }

        public void CreatePortrait()
        {
            PortraitGenerator.CreatePortrait(_character, id => OnPortraitGenerationComplete?.Invoke(id));
        }

        void PortraitGenerationComplete(long id)
        {
            if (id != portraitID) return;
            ImageView?.SetID(portraitID);
            ImageView?.Image?.SetAlpha(1);
        }

        void OnPortraitChanged(long id)
        {
            if (id == portraitID)
            {
                Set(id);
            }
        }

        public void Refresh()
        {
            Set(portraitID);
        }

        public void CreatePortrait(PortraitData portraitData)
        {
            PortraitGenerator.CreatePortrait(portraitData, portraitID =>
            {
                // This callback does not go through OnPortraitGenerationComplete, which Destroy
                // clears, so Unity's null check is what stops it acting on a destroyed view.
                if (this == null) return;
                ImageView?.SetID(portraitID);
                ImageView?.Image?.SetAlpha(1);
            });
        }
    }
}
