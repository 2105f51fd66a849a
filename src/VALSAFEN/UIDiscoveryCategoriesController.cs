/*
 * Builds the discovery category lists from the visible entries in Categories and forwards clicks
 * outward. A category click goes out through OnCategoryClick, and a card click goes out through
 * OnCardClick, but only for discovered cards. Start fills both groups with the same filtered list.
 * ShowCategory scrolls the expanded list to a category's view.
 */
using System.Collections.Generic;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN
{
    public class UIDiscoveryCategoriesController : MonoBehaviour
    {
        public List<DiscoveryCategory> Categories;
        public UIDiscoveryCategoryGroup DiscoveryCategoryContent;
        public UIDiscoveryCategoryGroup DiscoveryCategoryExpanded;

        [AutoReference] public ScrollRect ScrollRect;

        public System.Action<DiscoveryCategory> OnCategoryClick;
        public System.Action<DiscoveryCard> OnCardClick;

        private void Start()
        {
            List<DiscoveryCategory> categories = Categories.FindAll(category => category.Visible);

            if (DiscoveryCategoryContent != null)
            {
                DiscoveryCategoryContent?.CreateGroup(categories);
                DiscoveryCategoryContent.OnClickItem += OnClickItem;
            }

            DiscoveryCategoryExpanded?.CreateGroup(categories);
            // Hooks the card group of each expanded category view so that its card clicks reach
            // OnDiscoveryCardClick.
            foreach (UIDiscoveryCategoryView view in DiscoveryCategoryExpanded?.ViewsList)
            {
                if (view?.DiscoveryCardGroup != null)
                {
                    view.DiscoveryCardGroup.OnClickItem += OnDiscoveryCardClick;
                }
            }
        }

        private void OnDiscoveryCardClick(DiscoveryCard card)
        {
            // Clicks on undiscovered cards raise nothing.
            if (!card.Discovered)
            {
                return;
            }
            OnCardClick?.Invoke(card);
        }

        private void OnClickItem(DiscoveryCategory category)
        {
            OnCategoryClick?.Invoke(category);
        }

        public void ShowCategory(DiscoveryCategory category)
        {
            // Requires DiscoveryCategoryExpanded to have a view for the category. It scrolls the
            // ScrollRect's content until that view is in sight.
            ScrollRectUtils.ScrollTo(DiscoveryCategoryExpanded.GetView(category).GetComponent<RectTransform>(),
                ScrollRect,
                ScrollRect.content);
        }
    }
}
