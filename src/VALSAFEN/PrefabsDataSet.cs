using System;
using UnityEngine;

namespace VALSAFEN
{
	[Serializable]
	public class PrefabData : Data
	{
		public GameObject Prefab;
	}

	/// <summary>
	/// Prefabs by ID or name, such as spell effects, hex effects and log icons.
	/// </summary>
	public class PrefabsDataSet : DataSet<PrefabData>
	{
	}
}
