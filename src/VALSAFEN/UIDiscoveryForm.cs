/*
 * Runs the discovery book form, which switches between a panel of card categories and a view of a
 * single card. Init subscribes to the categories controller's category click and card click
 * events, and Destroy removes the same two handlers, so the two calls must be paired. A category
 * click goes through ShowContent, which shows the form and panel and refreshes the card views, and
 * then asks the controller to show that category. A card click on a discovered card goes through
 * ShowCard, which fills the card view and hides the content panel.
 */
using DG.Tweening;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIDiscoveryForm : UIForm
    {
        public UIDiscoveryCategoriesController DiscoveryCategoriesController;
        public UIDiscoveryCardView DiscoveryCardView;

        public GameObject ContentPanel;
        
        public override void Init()
        {
            base.Init();
            if (DiscoveryCategoriesController != null)
            {
                DiscoveryCategoriesController.OnCategoryClick += OnCategoryClick;
            }

            if (DiscoveryCategoriesController != null)
            {
                DiscoveryCategoriesController.OnCardClick += OnCardClick;
            }
        }

        public override void Destroy()
        {
            base.Destroy();
            if (DiscoveryCategoriesController != null)
            {
                DiscoveryCategoriesController.OnCategoryClick -= OnCategoryClick;
            }

            if (DiscoveryCategoriesController != null)
            {
                DiscoveryCategoriesController.OnCardClick -= OnCardClick;
            }
        }
        
        /// <summary>
        /// First tells the UIDiscoveryController instance to hide its card, then shows this form
        /// with the given card and hides the category panel.
        /// </summary>
        public void ShowCard(DiscoveryCard card)
        {
            UIDiscoveryController.instance.HideCard();
            
            Show();
            DiscoveryCardView?.SetData(card, true);
            HideContent();
        }

        private void OnCardClick(DiscoveryCard card)
        {
            // Undiscovered cards are ignored, so clicking them opens nothing.
            if (!card.Discovered)
            {
                return;
            }
            
            ShowCard(card);
        }
        
        private void HideContent()
        {
            ContentPanel.Hide();
        }
        
        public void ShowContent()
        {
            Show();
            ContentPanel.Show();
            // Refreshes the card views in every expanded category view that is a
            // UIDiscoveryCategoryView; other view types and missing card groups are skipped by the
            // null-conditional casts.
            DiscoveryCategoriesController?.DiscoveryCategoryExpanded.ViewsList.ForEach(
                categoryView =>
                {

                    (categoryView as UIDiscoveryCategoryView)?.DiscoveryCardGroup?.ViewsList.ForEach(
                        cardView =>
                        {
                            cardView.Refresh();
                        });
                });
        }

        private void OnCategoryClick(DiscoveryCategory category)
        {
            ShowCategory(category);
        }

        private void ShowCategory(DiscoveryCategory category)
        {
            // The form and panel are made visible before the controller switches to the category.
            ShowContent();
            DiscoveryCategoriesController?.ShowCategory(category);
        }
    }
}
