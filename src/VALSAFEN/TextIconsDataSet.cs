using System;
using LogicEngine;

namespace VALSAFEN
{
	/// <summary>
	/// Name of a sprite in the text icon atlas. The entry's ID is the ID of the asset it stands for.
	/// </summary>
	[Serializable]
	public class TextIconData : Data
	{
		public string String;
	}

	/// <summary>
	/// Icons written into text, found by name ("icon_...") or by the asset they stand for.
	/// </summary>
	public class TextIconsDataSet : DataSet<TextIconData>
	{
		public TextIconData GetDataBySourceObject(IAsset asset)
		{
			return asset == null ? null : GetData(asset.GetID());
		}
	}
}
