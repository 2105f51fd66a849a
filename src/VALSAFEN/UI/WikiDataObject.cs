/*
 * Serialized asset holding the wiki pages; data saved under the name WikiCategories still loads
 * into this list.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine.Serialization;

namespace VALSAFEN.UI
{
	public class WikiDataObject : SerializedScriptableObject
	{
		[FormerlySerializedAs("WikiCategories")]
		public List<WikiPage> WikiPages = new List<WikiPage>();
	}
}
