using System;
using UnityEngine;

namespace VALSAFEN
{
	[Serializable]
	public class TextureData : Data
	{
		public Sprite Sprite;
	}

	/// <summary>
	/// Sprites by ID or name, such as icons and the generated portraits.
	/// </summary>
	public class TexturesDataSet : DataSet<TextureData>
	{
		public Sprite GetSprite(long id)
		{
			return GetData(id)?.Sprite;
		}

		public Sprite GetSpriteByName(string name, bool canUsePlaceholder = true)
		{
			return GetData(name, canUsePlaceholder)?.Sprite;
		}

		/// <summary>
		/// An entry with the same ID gets the new name and sprite.
		/// </summary>
		public void Add(long id, string name, Sprite sprite)
		{
			var data = DataList.Find(d => d.ID == id);
			if (data == null)
			{
				AddData(new TextureData { ID = id, Name = name, Sprite = sprite });
				return;
			}

			data.Name = name;
			data.Sprite = sprite;
		}
	}
}
