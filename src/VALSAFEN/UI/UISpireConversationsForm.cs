/*
 * Form with two modes for spire conversation discovery cards: with no current item it shows the
 * card list, otherwise a single card with forward and back navigation. Init wires the buttons and
 * list clicks and builds the card list once. It keeps only discovery cards whose unlocking chapter
 * is among the completed campaign maps. ShowCard and ShowList just set the current item and call
 * Show, which picks the mode; opening a card marks it as seen.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using VALSAFEN.UI;
using UnityEngine.Events;

namespace VALSAFEN.UI
{
    public class UISpireConversationsForm : UIForm
    {
        public UISpireConversationDiscoveryCardsGroup GroupView;

        public UISpireConversationDiscoveryCardView ItemView;
        public GameObject ItemPanel;

        public UIButton ForwardButton;
        public UIButton BackwardButton;

        public UIButton ToListButton;

        private SpireConversationDiscoveryCard Item;
        private List<SpireConversationDiscoveryCard> Cards;

        public override void Init()
        {
            base.Init();

            if (GroupView)
            {
                GroupView.OnClickItem += OnCardClick;
            }

            ForwardButton?.onClick.AddListener(ToNextItem);
            BackwardButton?.onClick.AddListener(ToPrevItem);
            ToListButton?.onClick.AddListener(ShowList);

            Item = null;

            // Computed only here, so maps completed later do not add cards to this form's list.
            Cards = GM.DiscoveryManager.GetCardsByCategory(EDiscoveryCategory.SPIRE_CONVERSATIONS).Cast<SpireConversationDiscoveryCard>().Where(x => x.SpireConversation.UnlockingChapter !=null && LogicEngine.SM.Game.Campaign.CompletedMaps.Contains(x.SpireConversation.UnlockingChapter)).ToList();
        }

        public override void Show(RectTransform parent = null)
        {
            base.Show();
            if (Item == null)
            {
                ItemPanel?.Hide();
                GroupView?.CreateGroup(Cards);
                GroupView?.Show();
            }
            else
            {
                Item.UserSeenCard();
                GroupView?.Hide();
                ItemView?.SetData(Item);
                ItemPanel?.Show();
                // For example, with three cards and the second one open, both buttons are
                // available; on the third, Forward is not.
                ForwardButton?.SetAvailable(!Cards.IsNullOrEmpty() && Item != Cards.Last());
                BackwardButton?.SetAvailable(!Cards.IsNullOrEmpty() && Item != Cards.First());
            }
        }

        private void ToNextItem()
        {
            if (Cards.IsNullOrEmpty() || Item == null || Item == Cards.Last())
            {
                return;
            }

            // The guard rules out the last card, so +1 stays in range; if Item is not in Cards,
            // FindIndex gives -1 and this opens the first card.
            ShowCard(Cards[Cards.FindIndex(x => x == Item) + 1]);
        }

        private void ToPrevItem()
        {
            if (Cards.IsNullOrEmpty() || Item == null || Item == Cards.First())
            {
                return;
            }

            ShowCard(Cards[Cards.FindIndex(x => x == Item) - 1]);
        }

        public override void Destroy()
        {
            if (GroupView)
            {
                GroupView.OnClickItem -= OnCardClick;
            }

            ForwardButton?.onClick.RemoveListener(ToNextItem);
            BackwardButton?.onClick.RemoveListener(ToPrevItem);
            ToListButton?.onClick.RemoveListener(ShowList);

            base.Destroy();
        }

        public void ShowCard(SpireConversationDiscoveryCard card)
        {
            Item = card;
            Show();
        }

        private void OnCardClick(SpireConversationDiscoveryCard card)
        {
            // Cards not yet discovered stay in the list but cannot be opened.
            if (!card.Discovered)
            {
                return;
            }
            ShowCard(card);
        }

        public void ShowList()
        {
            Item = null;
            Show();
        }
    }
}
