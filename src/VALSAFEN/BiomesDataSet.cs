using Sirenix.OdinInspector;

namespace VALSAFEN
{
	/// <summary>
	/// Biome graphics for the map view; the field that holds it is the only use.
	/// </summary>
	public class BiomesDataSet : SerializedScriptableObject
	{
	}
}
