/*
 * Wiki page element and the asset data behind it, where pages nest through SubPages.
 */
using System.Collections.Generic;

using LogicEngine;

using Sirenix.OdinInspector;

using UnityEngine;

namespace VALSAFEN.UI {
	public class UIWikiPage : UIBaseElement
	{
		public WikiPageData WikiPageData;
	}

	public class WikiPageData : SerializedScriptableObject
	{
		public string				ID			;
		/// <summary>
		/// Child pages form a tree of assets of the same type.
		/// </summary>
		public List<WikiPageData>	SubPages	= new List<WikiPageData>();

		public long TitleTagID	;

		void OnValidate()
		{
			Refresh();
		}

		[ContextMenu("Refresh")]
		void Refresh()
		{
			// The ID is kept equal to the asset's name. This happens on each inspector validation
			// and from the "Refresh" context menu.
			ID = name;
		}
	}
}
