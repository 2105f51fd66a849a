/*
 * Pops up a notification for one discovery card and can open that card in the discovery book. Show
 * stores the card, fills the card view and registers this form with DelayController, and Hide
 * removes that registration again.
 */
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN
{
    public class UIDiscoveryNotificatiion : UIForm
    {
        public UIDiscoveryCardView DiscoveryCardView;
        public UIButton ShowDiscoveryBookButton;
        private DiscoveryCard _card;
        
        public override void Awake()
        {
            base.Awake();
            ShowDiscoveryBookButton?.onClick.AddListener(ShowDiscoveryBook);
        }

        private void ShowDiscoveryBook()
        {
            // Pressing the button before any card has been shown does nothing.
            if (_card != null)
            {
                GM.DiscoveryManager.ShowDiscoveryCard(_card);
            }
        }

        public void Show(DiscoveryCard card)
        {
            _card = card;
            Show();
            DiscoveryCardView?.SetData(card, true);
            DelayController.instance.AddDelay(this);
        }

        public override void Hide()
        {
            base.Hide();
            DelayController.instance.RemoveDelay(this);
        }
    }
}
