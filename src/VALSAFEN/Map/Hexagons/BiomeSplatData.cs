/*
 * Serializable Data record holding one integer splat ID, plus its DataSet type.
 */
using System;
using VALSAFEN;

namespace ValsaFen.Map.Hexagons
{
	[Serializable]
	public class BiomeSplatData : Data
	{
		public int SplatID;
	}

	public class BiomeSplatDataSet : DataSet<BiomeSplatData> { }
}
