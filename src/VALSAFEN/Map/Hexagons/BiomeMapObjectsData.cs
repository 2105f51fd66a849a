/*
 * Serializable Data record holding a MapCirclesData, plus a DataSet type for collections of it.
 */
using System;
using LogicEngine;
using VALSAFEN;
using UnityEngine;

namespace ValsaFen.Map.Hexagons
{
	[Serializable]
	public class BiomeMapObjectsData : Data
	{
		public MapCirclesData MapObjects;
	}

	public class BiomeMapObjectsDataSet : DataSet<BiomeMapObjectsData> { }
}
