using System;
using UnityEngine;

namespace VALSAFEN
{
	[Serializable]
	public class TextData : Data
	{
		public TextAsset TextAsset;
	}

	/// <summary>
	/// Text assets by ID: editor maps, map modifiers and portraits, each a JSON document.
	/// </summary>
	public class TextDataSet : DataSet<TextData>
	{
	}
}
