/*
 * Builds an ID-to-asset lookup from the Asset items held in list-typed properties of GameData,
 * found by reflection. The constructor runs the whole load: it fills the dictionary, logs how long
 * that took, then saves this object through FileManager. GetAsset reads from the finished
 * dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace VALSAFEN
{
	[Serializable]
	public class AssetManager
	{
		public Dictionary<long, LogicEngine.Asset> Assets = new Dictionary<long, LogicEngine.Asset>();

		public AssetManager()
		{
			Init();

		}

		void Init()
		{
			Stopwatch s = new Stopwatch();
			s.Start();

			CreateAssetsDict();

			s.Stop();
			// Milliseconds divided by 1000f gives seconds, so 1500 ms logs "1.5s".
			Debug.Log("AssetManager loaded - " + (s.ElapsedMilliseconds / 1000f) + "s");

			SaveToFile();
		}

		void SaveToFile()
		{
			FileManager.Save(this, FileManager.EditorSavePath, "assets", ".ass");
		}

		void CreateAssetsDict()
		{
			Type type = typeof(LogicEngine.GameData);
			PropertyInfo[] propertyInfos = type.GetProperties();

			for (int i = 0; i < propertyInfos.Length; i++)
			{
				if (typeof(IList).IsAssignableFrom(propertyInfos[i].PropertyType))
				{
					var list = propertyInfos[i].GetValue(type, null) as IList;
					if (list != null)
					{
						foreach (var item in list)
						{
							LogicEngine.Asset asset = item as LogicEngine.Asset;

							if (asset != null)
							{
								// Add throws on a duplicate ID, which stops construction before
								// the save.
								Assets.Add(asset.ID, asset);
							}
						}
					}
				}
			}
		}

		public LogicEngine.Asset GetAsset(long id)
		{
			// An unknown id returns null rather than throwing.
			return Assets.ContainsKey(id) ? Assets[id] : null;
		}
	}
}
