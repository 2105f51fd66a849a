using System;

namespace VALSAFEN
{
	[Serializable]
	public class FloatData : Data
	{
		public float Value;
	}

	/// <summary>
	/// Numbers by name, such as the delay after each command type.
	/// </summary>
	public class FloatDataSet : DataSet<FloatData>
	{
	}
}
