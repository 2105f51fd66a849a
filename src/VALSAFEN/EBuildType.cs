/*
 * Declares the build types; the enum holds a single value.
 */
namespace VALSAFEN
{
	public enum EBuildType
	{
		SPIRE_OF_SORCERY_LEA,
	}
}
