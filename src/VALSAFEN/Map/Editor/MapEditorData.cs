/*
 * Converts between the live map (HexMap and per-hex CoordData) and a serializable editor snapshot.
 * MapEditorData keeps one CoordEditorData per hex. Each entry records a biome ID, visibility,
 * music, tags and a list of CoordObject entries that store asset IDs for a location, deposit or
 * dangers. Update and the HexMap constructor copy live data into the snapshot. GetMap sets
 * MapLogic.Map to a new map, adds every coord, then builds each coord's data and applies its
 * objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LogicEngine;
using Sirenix.Utilities;
using VALSAFEN;

namespace ValsaFen.Map.Editor
{
	[Serializable]
	public class DangerEditorData : CoordObject
	{
		public DangerEditorData(AreaType areaType)
		{
			ID = areaType.ID;
		}

		/// <summary>
		/// Resolves the stored ID through the asset manager and adds the resulting danger to data's
		/// list. If no asset is found, data is left unchanged.
		/// </summary>
		public override void Apply(CoordData data)
		{
			Asset asset = GetAsset();
			if (asset == null)
			{
				return;
			}

			data.Dangers.Add(MapLogic.AddDangerToCoord((AreaType)asset, data.Coord));
		}
	}

	[Serializable]
	public class LocationEditorData : CoordObject
	{
		public LocationEditorData(Location location)
		{
			ID = location.Type.ID;
		}

		/// <summary>
		/// Replaces any existing location on data with a new one of the stored type, positioned at
		/// data's coord.
		/// </summary>
		public override void Apply(CoordData data)
		{
			Asset asset = GetAsset();
			if (asset == null)
			{
				return;
			}

			(data.Location = MapLogic.CreateLocation((clLocationType)asset)).Coord = data.Coord;
		}
	}

	[Serializable]
	public class DepositEditorData : CoordObject
	{
		public int Quantity;
		/// <summary>
		/// Keeps the resource item ID and the count so that Apply can rebuild the deposit.
		/// </summary>
		public DepositEditorData(Deposit deposit)
		{
			ID = deposit.ResourceItem.ID;
			Quantity = deposit.Count;
		}

		/// <summary>
		/// Leaves data untouched unless the ID resolves to an item type; otherwise data.Location
		/// becomes a new Deposit.
		/// </summary>
		public override void Apply(CoordData data)
		{
			if (GetAsset() is not clItemType itemType)
			{
				return;
			}

			data.Location = new Deposit
			{
				Type = GameData.LocationTypes_Obj.Deposit,
				Coord = data.Coord,
				Count = Quantity,
				ResourceItem = itemType
			};
		}
	}


	/// <summary>
	/// Base type for per-hex contents stored only as an asset ID. Subclasses turn the ID back into
	/// map objects in Apply.
	/// </summary>
	public abstract class CoordObject
	{
		public long ID;

		public abstract void Apply(CoordData data);

		public Asset GetAsset()
		{
			return GM.AssetManager.GetAsset(ID);
		}
	}

	[Serializable]
	public class CoordEditorData
	{
		public HexCoord Coord;

		[DefaultValue(0)]
		public long BiomeID;

		[DefaultValue(0)]
		public eVisibility Visibility;

		[DefaultValue(0)]
		public long Music;
		
		public List<string> Tags = new List<string>();

		public List<CoordObject> Objects = new List<CoordObject>();

		/// <summary>
		/// A null argument leaves an empty entry with a default coord.
		/// </summary>
		public CoordEditorData(CoordData coordData)
		{
			if (coordData == null)
			{
				return;
			}

			Update(coordData);
		}

		/// <summary>
		/// Objects is cleared first, so repeated updates do not duplicate entries. BiomeID keeps
		/// its old value when coordData has no biome. Tags and Music are never touched here.
		/// </summary>
		public void Update(CoordData coordData)
		{
			if (coordData == null)
			{
				return;
			}

			Coord = coordData.Coord;
			Objects.Clear();

			if (coordData.BiomeType != null)
			{
				BiomeID = coordData.BiomeType.ID;
			}

			// A location with no type is skipped; a deposit is stored together with its count.
			if (coordData.Location != null && coordData.Location.Type != null)
			{
				if (coordData.Location is Deposit d)
				{
					Objects.Add(new DepositEditorData(d));
				}
				else
				{
					Objects.Add(new LocationEditorData(coordData.Location));
				}
			}

			if (!coordData.Dangers.IsNullOrEmpty())
			{
				foreach (var danger in coordData.Dangers)
				{
					// Only the type of the danger's parent area is kept.
					Objects.Add(new DangerEditorData(danger.ParentArea.Type));
				}
			}

			Visibility = coordData.Visibility;
		}

		public CoordEditorData(HexCoord coord)
		{
			Coord = coord;
		}

		/// <summary>
		/// Builds a fresh CoordData that holds only coord, visibility and biome. Objects are added
		/// separately by Apply.
		/// </summary>
		public CoordData GetCoordData()
		{
			CoordData data = new CoordData
			{
				Coord = Coord,
				Visibility = Visibility
			};
			clBiomeType biomeType = GameData.Biomes.Find(type => type.ID == BiomeID);
			data.BiomeType = biomeType;
			return data;
		}

		/// <summary>
		/// Objects are applied in list order, so a later location or deposit replaces an earlier
		/// one.
		/// </summary>
		public void Apply(CoordData data)
		{
			foreach (CoordObject o in Objects)
			{
				o.Apply(data);
			}
		}

		/// <summary>
		/// Tags are stored trimmed and upper-cased, so " fog " and "FOG" match. A null Tags list
		/// gives false.
		/// </summary>
		public bool HasTag(string tag)
		{
			string tagString = tag.Trim().ToUpper();
			return Tags?.Contains(tagString) ?? false;
		}

		/// <summary>
		/// Adding the same tag twice has no further effect, and the list is recreated if it is
		/// null.
		/// </summary>
		public void AddTag(string tag)
		{
			string tagString = tag.Trim().ToUpper();
			if (HasTag(tagString))
			{
				return;
			}

			Tags ??= new List<string>();
			Tags.Add(tagString);
		}

		public void RemoveTag(string tag)
		{
			string tagString = tag.Trim().ToUpper();
			if (HasTag(tagString))
			{
				Tags.Remove(tagString);
			}
		}

		public void Update(HexCoord coord)
		{
			Update(MapUtils.CoordData(coord));
		}
	}

	[Serializable]
	public class MapEditorData
	{
		public string Name;

		public List<CoordEditorData> Coords = new List<CoordEditorData>();

		public MapEditorData() { }

		/// <summary>
		/// A null map leaves Coords empty.
		/// </summary>
		public MapEditorData(HexMap map)
		{
			if (map == null)
			{
				return;
			}

			Coords = map.Coords.Select(coord => new CoordEditorData(MapUtils.CoordData(coord))).ToList();
		}

		public void AddCoord(CoordData coordData)
		{
			Coords.Add(new CoordEditorData(coordData));
		}

		/// <summary>
		/// If no entry has the coord, Find returns null and nothing is removed.
		/// </summary>
		public void RemoveCoord(CoordData coordData)
		{
			Coords.Remove(GetCoordEditorData(coordData.Coord));
		}
		
		public void RemoveCoord(HexCoord coord)
		{
			Coords.Remove(GetCoordEditorData(coord));
		}

		/// <summary>
		/// Every coord is added before any objects are applied. Each location is then registered on
		/// the map.
		/// </summary>
		public HexMap GetMap()
		{
			HexMap map = new HexMap();
			MapLogic.Map = map;

			foreach (CoordEditorData coordData in Coords)
			{
				map.AddCoord(coordData);
			}

			foreach (CoordEditorData coordData in Coords)
			{
				CoordData data = coordData.GetCoordData();
				coordData.Apply(data);
				if (data.Location != null)
				{
					map.AddLocation(coordData.Coord, data.Location);
				}

				// Music is written to the map's own coord data, not to the temporary data built
				// above.
				MapUtils.CoordData(coordData.Coord).Music = coordData.Music;
			}

			return map;
		}

		public CoordEditorData GetCoordEditorData(HexCoord coord)
		{
			return Coords.Find(data => data.Coord == coord);
		}

		/// <summary>
		/// Creates or refreshes an entry for each map coord, then drops entries whose coord left
		/// the map. Tags and Music of the entries that remain are preserved.
		/// </summary>
		public void Update(HexMap map)
		{
			if (map == null)
			{
				return;
			}

			map.Coords.ForEach(UpdateCoord);
			Coords.RemoveAll(data => !map.Coords.Contains(data.Coord));
		}

		private void UpdateCoord(HexCoord coord)
		{
			CoordEditorData data = Coords.Find(editorData => editorData.Coord == coord);
			if (data == null)
			{
				data = new CoordEditorData(coord);
				Coords.Add(data);
			}

			data.Update(MapUtils.CoordData(coord));
		}
	}

	[Serializable]
	public class PartyEditorData
	{
		public List<long> Members = new List<long>();
	}
}
