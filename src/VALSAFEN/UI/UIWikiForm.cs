/*
 * Runs an in-game wiki with three kinds of content: static pages with a path of quick-page links,
 * category pages that list subcategories or a typed data group, and detail views for one item,
 * creature, biome, location or stat. Init gathers the child pages, wires the clicks and shows the
 * main page, and SubscribeSetup routes group clicks to the detail views. The selected category in
 * _wikiPage, together with itemIndex and count, is the shared state that Next and Prev step
 * through. Each display path calls HideAll first, so only the newly shown panel stays visible.
 */
using LogicEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
	public class UIWikiForm : UIForm
	{
		/// <summary>
		/// WikiPages is still empty when the first HideAll runs; it must be filled before
		/// ShowTopContent looks up the main page. Removing listeners first stops a repeated Init
		/// from adding a second handler.
		/// </summary>
		public override void Init()
		{
			base.Init();
			HideAll();

			CategoriesGroup.OnClickItem += OnCategorySelect;
			QuickPagesGroup.OnClickItem += OnPageSelect;
			NextButton.Button.onClick.RemoveAllListeners();
			NextButton.Button.onClick.AddListener(OnNextClick);
			PrevButton.Button.onClick.RemoveAllListeners();
			PrevButton.Button.onClick.AddListener(OnPrevClick);

			// Passing true includes inactive children, so pages that start hidden are still found.
			WikiPages = GetComponentsInChildren<UIWikiPage>(true).ToList();

			ShowTopContent();
		}

		public static List<Type> AllowedTypes = new List<Type>
		{
			typeof(clItemType),
			typeof(clItem),
			typeof(CreatureType),
			typeof(clBiomeType),
			typeof(clLocationType),
			typeof(clIngredientPropertyType)
		};

		List<UIWikiPage> WikiPages = new List<UIWikiPage>();

		private void OnPageSelect(WikiPageData page)
		{
			Show(page);
		}

		public void ShowTopContent()
		{
			HideAll();
			DeselectAll();
			Show(MainWikiPage);
		}

		public UIWikiCategoriesGroup CategoriesGroup;
		public UIWikiPagesGroup QuickPagesGroup;
		[Space]
		public UIItemTypeView ItemView;
		public UIItemTypeView ItemBookView;
		public UIBiomeTypeView BiomeTypeView;
		public UILocationTypeView LocationTypeView;
		public UICreatureView CreatureView;
		public UIStatTypeView StatTypeView;
		[Space]
		public UIItemTypeGroup ItemTypesGroup;
		public UIBiomeTypesGroup BiomeTypesGroup;
		public UILocationTypeGroup LocationTypeGroup;
		public UIStatTypeGroup StatTypeGroup;
		public UICreatureGroup CreatureGroup;
		[Space]
		public UIButton NextButton;
		public UIButton PrevButton;
		public ScrollRect ContentScrollRect;
		public WikiPageData MainWikiPage;
		/// <summary>
		/// The current category, set only by ShowCategory. While it is null, ShowWikiPage keeps
		/// Next and Prev hidden and UpdateCategoryItem shows no item.
		/// </summary>
		WikiPage _wikiPage;

		public List<WikiPage> GetWikiPages => WikiData?.WikiPages;
		public WikiDataObject WikiData;

		/// <summary>
		/// Every call adds the handlers again. The form's own groups are optional, but ItemView,
		/// BiomeTypeView and CreatureView must be assigned, because their nested groups are read
		/// without a null check. Those nested groups let one detail view open another, such as a
		/// creature from a biome.
		/// </summary>
		public override void SubscribeSetup()
		{
			if (ItemTypesGroup != null)
				ItemTypesGroup.OnClickItem += ShowWikiPage;
			if (BiomeTypesGroup != null)
				BiomeTypesGroup.OnClickItem += ShowWikiPage;
			if (LocationTypeGroup != null)
				LocationTypeGroup.OnClickItem += ShowWikiPage;
			if (StatTypeGroup != null)
				StatTypeGroup.OnClickItem += ShowWikiPage;
			if (CreatureGroup != null)
				CreatureGroup.OnClickItem += ShowWikiPage;

			if (BiomeTypeView.CreatureGroup != null)
				BiomeTypeView.CreatureGroup.OnClickItem += ShowWikiPage;
			if (BiomeTypeView.ItemTypesGroup != null)
				BiomeTypeView.ItemTypesGroup.OnClickItem += ShowWikiPage;
			if (CreatureView.ItemTypesGroup != null)
				CreatureView.ItemTypesGroup.OnClickItem += ShowWikiPage;
			if (CreatureView.BiomeTypesGroup != null)
				CreatureView.BiomeTypesGroup.OnClickItem += ShowWikiPage;
			if (ItemView.CreatureGroup != null)
				ItemView.CreatureGroup.OnClickItem += ShowWikiPage;
			if (ItemView.BiomeTypesGroup != null)
				ItemView.BiomeTypesGroup.OnClickItem += ShowWikiPage;
		}

		/// <summary>
		/// Picks the detail view from the runtime type of data. A clItem opens the view for its
		/// ItemType, while null or any unmatched type hides the whole form. Next and Prev come back
		/// only when a category is set.
		/// </summary>
		void ShowWikiPage(object data)
		{
			HideAll();
			if (_wikiPage != null)
			{
				NextButton.SetVisible(true);
				PrevButton.SetVisible(true);
			}

			ResetContent();
			switch (data)
			{
				case clItemType itemType:
					ItemView.SetData(itemType, true);
					ItemView.Show();
					break;
				case clItem item:
					ItemView.SetData(item.ItemType, true);
					ItemView.Show();
					break;
				case CreatureType creatureType:
					CreatureView.SetData(creatureType, true);
					CreatureView.Show();
					break;
				case clBiomeType biome:
					BiomeTypeView.SetData(biome, true);
					BiomeTypeView.Show();
					break;
				case clLocationType locationType:
					LocationTypeView.SetData(locationType, true);
					LocationTypeView.Show();
					break;
				case StatType statType:
					StatTypeView.SetData(statType, true);
					StatTypeView.Show();
					break;
				default:
					Hide();
					break;
			}
		}

		/// <summary>
		/// Scrolls to normalized (1, 1), which is the top of a vertical scroll and the right end of
		/// a horizontal one, and sets each scrollbar that exists to match.
		/// </summary>
		void ResetContent()
		{
			if (ContentScrollRect != null) ContentScrollRect.normalizedPosition = Vector2.one;
			if (ContentScrollRect?.horizontalScrollbar != null) ContentScrollRect.horizontalScrollbar.value = 1;
			if (ContentScrollRect?.verticalScrollbar != null) ContentScrollRect.verticalScrollbar.value = 1;
		}

		void InitAll()
		{
			ItemTypesGroup?.Init();
			BiomeTypesGroup?.Init();
			LocationTypeGroup?.Init();
			StatTypeGroup?.Init();
			CreatureGroup?.Init();
		}

		/// <summary>
		/// itemIndex is the position in the current category's list and count is that list's
		/// length. Only UpdateCategoryItem sets count, so it stays 0 until an item is shown.
		/// </summary>
		int itemIndex;
		int count;

		/// <summary>
		/// Steps back and wraps: with count 5, index 0 becomes 4. With count 0 the index becomes
		/// -1, which UpdateCategoryItem reads as no index, so it keeps the group's selection.
		/// </summary>
		private void OnPrevClick()
		{
			if (itemIndex > 0)
				itemIndex--;
			else
				itemIndex = count - 1;
			UpdateCategoryItem(itemIndex);
		}

		/// <summary>
		/// Steps forward and wraps: with count 5, index 4 becomes 0.
		/// </summary>
		private void OnNextClick()
		{
			if (itemIndex < count - 1)
				itemIndex++;
			else
				itemIndex = 0;
			UpdateCategoryItem(itemIndex);
		}

		private void OnCategorySelect(WikiPage page)
		{
			ShowCategory(page);
		}

		/// <summary>
		/// Searches depth first below parentPage and returns the pages from the start down to
		/// currentPage, or null when it is not found. Each branch copies the path, so a failed
		/// branch leaves no entries behind.
		/// </summary>
		List<WikiPage> GetCategoryPath(WikiPage parentPage, WikiPage currentPage, List<WikiPage> path)
		{
			if (parentPage == currentPage)
			{
				path.Add(parentPage);
				return path;
			}

			if (parentPage.SubCategories.IsNullOrEmpty())
				return null;

			foreach (var subCategory in parentPage.SubCategories)
			{
				var subPath = new List<WikiPage>(path);
				subPath.Add(parentPage);

				var foundPath = GetCategoryPath(subCategory, currentPage, subPath);
				if (foundPath != null)
					return foundPath;
			}

			return null;
		}

		/// <summary>
		/// A null page is ignored and the current category stays; a new page restarts stepping at
		/// index 0.
		/// </summary>
		void ShowCategory(WikiPage page)
		{
			if (page == null)
				return;

			_wikiPage = page;
			itemIndex = 0;
			ShowCategoryItemsList();
		}

		/// <summary>
		/// A page with subcategories shows only those. Otherwise its category picks a group: the
		/// item, creature and location groups are rebuilt with cleared filters, and the location
		/// groups also reapply visibility filters, while Biomes and Stats show their group as it
		/// is. The categories in the last case show nothing, so everything stays hidden.
		/// </summary>
		public void ShowCategoryItemsList()
		{
			HideAll();
			DeselectAll();

			if (_wikiPage == null) return;

			if (!_wikiPage.SubCategories.IsNullOrEmpty())
			{
				CategoriesGroup?.CreateGroup(_wikiPage.SubCategories);
				CategoriesGroup?.Show();
				return;
			}

			switch (_wikiPage.Category)
			{
				case ECategory.Items:
				case ECategory.Items_Equipment:
					ItemTypesGroup?.ClearVisibilityFlters();
					ItemTypesGroup?.CreateDefaultGroup();
					ItemTypesGroup?.Show();
					break;
				case ECategory.Items_Alchemy:
					ItemTypesGroup?.ClearVisibilityFlters();
					ItemTypesGroup?.CreateDefaultGroup();
					ItemTypesGroup?.Show();
					break;
				case ECategory.Items_Books:
					ItemTypesGroup?.ClearVisibilityFlters();
					ItemTypesGroup?.CreateDefaultGroup();
					ItemTypesGroup?.Show();
					break;
				case ECategory.FloraFauna:
					CreatureGroup?.ClearVisibilityFlters();
					CreatureGroup?.CreateDefaultGroup();
					CreatureGroup?.Show();
					break;
				case ECategory.Humans:
					CreatureGroup?.ClearVisibilityFlters();
					CreatureGroup?.CreateDefaultGroup();
					CreatureGroup?.Show();
					break;
				case ECategory.Creatures:
					CreatureGroup?.ClearVisibilityFlters();
					CreatureGroup?.CreateDefaultGroup();
					CreatureGroup?.Show();
					break;
				case ECategory.Monsters:
					CreatureGroup?.ClearVisibilityFlters();
					CreatureGroup?.CreateDefaultGroup();
					CreatureGroup?.Show();
					break;
				case ECategory.Biomes:
					BiomeTypesGroup?.Show();
					break;
				case ECategory.Locations:
					LocationTypeGroup?.ClearVisibilityFlters();
					LocationTypeGroup?.UpdateVisibilityFilters();
					LocationTypeGroup?.CreateDefaultGroup();
					LocationTypeGroup?.Show();
					break;
				case ECategory.PointsOfInterest:
					LocationTypeGroup?.ClearVisibilityFlters();
					LocationTypeGroup?.UpdateVisibilityFilters();
					LocationTypeGroup?.CreateDefaultGroup();
					LocationTypeGroup?.Show();
					break;
				case ECategory.Dwellings:
					LocationTypeGroup?.ClearVisibilityFlters();
					LocationTypeGroup?.UpdateVisibilityFilters();
					LocationTypeGroup?.CreateDefaultGroup();
					LocationTypeGroup?.Show();
					break;
				case ECategory.Deposits:
					LocationTypeGroup?.ClearVisibilityFlters();
					LocationTypeGroup?.UpdateVisibilityFilters();
					LocationTypeGroup?.CreateDefaultGroup();
					LocationTypeGroup?.Show();
					break;
				case ECategory.Stats:
					StatTypeGroup?.Show();
					break;
				case ECategory.Habitats:
					LocationTypeGroup?.ClearVisibilityFlters();
					LocationTypeGroup?.UpdateVisibilityFilters();
					LocationTypeGroup?.CreateDefaultGroup();
					LocationTypeGroup?.Show();
					break;
				case ECategory.World:
				case ECategory.Spire:
				case ECategory.Factions:
				case ECategory.Character:
				case ECategory.Skills:
				case ECategory.Perks:
				case ECategory.Crafts:
				case ECategory.Recipes:
				case ECategory.IngredientProperties:
				case ECategory.Conditions:
				case ECategory.Abilities:
				case ECategory.Spells:
				case ECategory.Rituals:
				case ECategory.Quest_Events:
					break;
			}
		}

		void DeselectAll()
		{
			ItemTypesGroup?.DeselectAll();
			BiomeTypesGroup?.DeselectAll();
			LocationTypeGroup?.DeselectAll();
			StatTypeGroup?.DeselectAll();
			CreatureGroup?.DeselectAll();
			CategoriesGroup?.DeselectAll();
		}

		void HideCategoryItemsList()
		{
			ItemTypesGroup?.Hide();
			BiomeTypesGroup?.Hide();
			LocationTypeGroup?.Hide();
			StatTypeGroup?.Hide();
			CreatureGroup?.Hide();
			CategoriesGroup?.Hide();
		}

		/// <summary>
		/// Passes -1, so the group's current selection is shown instead of a stepped index.
		/// </summary>
		private void OnSelectItem()
		{
			UpdateCategoryItem();
		}

		/// <summary>
		/// With index -1 the group's SelectedData is shown and itemIndex is reset to its position,
		/// or -1 if it is absent. An index below the list count shows the entry at that index, and
		/// one at or past the count falls back to the selection. Items and creatures step through
		/// the group's visible list, while the other cases use the full GameData lists. For
		/// example, with three visible items and itemIndex 2, Next passes 0 and the first visible
		/// item is shown.
		/// </summary>
		void UpdateCategoryItem(int index = -1)
		{
			HideAll();
			// These are shown before the category check, so they stay visible even when no
			// category is set.
			NextButton.SetVisible(true);
			PrevButton.SetVisible(true);
			if (_wikiPage == null) return;

			if (index != -1)
				itemIndex = index;

			switch (_wikiPage.Category)
			{
				case ECategory.Stats:
					{
						count = GameData.Stats.Count;

						StatType selectedStat = StatTypeGroup.SelectedData;
						if (index != -1 && GameData.Stats.Count > itemIndex)
							selectedStat = GameData.Stats[itemIndex];
						else
							itemIndex = GameData.Stats.IndexOf(selectedStat);

						StatTypeView.SetData(selectedStat, true);
						StatTypeView.Show();
						break;
					}
				case ECategory.Items:
				case ECategory.Items_Books:
				case ECategory.Items_Equipment:
				case ECategory.Items_Alchemy:
					{
						var itemTypesGroup = ItemTypesGroup;
						clItemType selectedItem = itemTypesGroup.SelectedData;
						count = itemTypesGroup.GetVisibleDataList().Count;
						if (index != -1 && itemTypesGroup.GetVisibleDataList().Count > itemIndex)
							selectedItem = itemTypesGroup.GetVisibleDataList()[itemIndex];
						else
							itemIndex = itemTypesGroup.GetVisibleDataList().IndexOf(selectedItem);

						// Items and creatures show nothing when no entry resolves; the stat, biome
						// and location cases pass their selection to the view as it is.
						if (selectedItem == null)
							break;

						ItemView.SetData(selectedItem, true);
						ItemView.Show();
					}
					break;
				case ECategory.FloraFauna:
				case ECategory.Humans:
				case ECategory.Creatures:
				case ECategory.Monsters:
					{
						var creatureGroup = CreatureGroup;
						CreatureType selectedItem = creatureGroup.SelectedData;
						count = creatureGroup.GetVisibleDataList().Count;
						if (index != -1 && creatureGroup.GetVisibleDataList().Count > itemIndex)
							selectedItem = creatureGroup.GetVisibleDataList()[itemIndex];
						else
							itemIndex = creatureGroup.GetVisibleDataList().IndexOf(selectedItem);

						if (selectedItem == null)
							break;

						CreatureView.SetData(selectedItem, true);
						CreatureView.Show();
					}
					break;
				case ECategory.Biomes:
					{
						count = GameData.Biomes.Count;
						clBiomeType selectedItem = BiomeTypesGroup.SelectedData;
						if (index != -1 && GameData.Biomes.Count > itemIndex)
							selectedItem = GameData.Biomes[itemIndex];
						else
							itemIndex = GameData.Biomes.IndexOf(selectedItem);

						BiomeTypeView.SetData(selectedItem, true);
						BiomeTypeView.Show();
						break;
					}
				case ECategory.Locations:
				case ECategory.Habitats:
				case ECategory.Dwellings:
				case ECategory.Deposits:
				case ECategory.PointsOfInterest:
					{
						count = GameData.LocationTypes.Count;
						clLocationType selectedItem = LocationTypeGroup.SelectedData;
						if (index != -1 && GameData.LocationTypes.Count > itemIndex)
							selectedItem = GameData.LocationTypes[itemIndex];
						else
							itemIndex = GameData.LocationTypes.IndexOf(selectedItem);

						LocationTypeView.SetData(selectedItem, true);
						LocationTypeView.Show();
					}
					break;
			}
		}

		void HideAll()
		{
			HideItemDetails();
			HideCategoryItemsList();
			HideAllPages();
			NextButton.SetVisible(false);
			PrevButton.SetVisible(false);
		}

		void HideItemDetails()
		{
			ItemView?.Hide();
			ItemBookView?.Hide();
			BiomeTypeView?.Hide();
			LocationTypeView?.Hide();
			CreatureView?.Hide();
			StatTypeView?.Hide();
		}

		/// <summary>
		/// Entry point for opening one data object directly: null is ignored, and Next and Prev
		/// start hidden.
		/// </summary>
		public void Show(object data)
		{
			if (data == null)
				return;
			NextButton.SetVisible(false);
			PrevButton.SetVisible(false);
			base.Show((RectTransform)null);
			ShowWikiPage(data);
		}

		/// <summary>
		/// Returns the child page bound to this data, or null if there is none; the quick-page path
		/// is built either way.
		/// </summary>
		public UIWikiPage Show(WikiPageData wikiPageData)
		{
			HideAll();
			ShowQuickPages(wikiPageData);
			var uiWikiPage = WikiPages.Find(p => p.WikiPageData == wikiPageData);
			uiWikiPage?.Show();
			return uiWikiPage;
		}

		/// <summary>
		/// Each child page is tried as a starting point, and the first one whose subtree holds the
		/// current page supplies the path, minus that path's first entry. For A &gt; B &gt; C with
		/// C current, [A, B, C] becomes [B, C]. If C is found first as its own start, [C] becomes
		/// an empty group.
		/// </summary>
		void ShowQuickPages(WikiPageData currentPage)
		{
			if (currentPage == null)
			{
				QuickPagesGroup.Hide();
				return;
			}

			var quickPages = new List<WikiPageData>();
			foreach (var uiWikiPage in WikiPages)
			{
				var foundPath = GetPagePath(uiWikiPage.WikiPageData, currentPage, new List<WikiPageData>());
				if (foundPath != null)
				{
					quickPages = foundPath;
					break;
				}
			}

			if (quickPages.Count > 0)
				quickPages.RemoveAt(0);

			QuickPagesGroup.CreateGroup(quickPages);
			QuickPagesGroup.Show();
		}

		/// <summary>
		/// The same depth-first path search as GetCategoryPath, run over the SubPages of the page
		/// data.
		/// </summary>
		List<WikiPageData> GetPagePath(WikiPageData parentPage, WikiPageData currentPage, List<WikiPageData> path)
		{
			if (parentPage == currentPage)
			{
				path.Add(parentPage);
				return path;
			}

			if (parentPage.SubPages.IsNullOrEmpty())
				return null;

			foreach (var subCategory in parentPage.SubPages)
			{
				var subPath = new List<WikiPageData>(path);
				subPath.Add(parentPage);

				var foundPath = GetPagePath(subCategory, currentPage, subPath);
				if (foundPath != null)
					return foundPath;
			}

			return null;
		}

		void HideAllPages()
		{
			foreach (var uiWikiPage in WikiPages)
			{
				uiWikiPage.Hide();
			}
		}
	}
}
