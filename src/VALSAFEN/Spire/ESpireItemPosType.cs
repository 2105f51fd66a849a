namespace VALSAFEN.Spire
{
	/// <summary>
	/// Where a spire item stands in its room.
	/// </summary>
	public enum ESpireItemPosType
	{
		FLOOR,
	}
}
