namespace VALSAFEN.Spire
{
	/// <summary>
	/// Effect of a spire item; only the field that holds it uses it, and no value is named.
	/// </summary>
	public enum ESpireItemEffect
	{
	}
}
