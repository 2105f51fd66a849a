namespace LogicEngine
{ 
	/// <summary>
	/// Token rule enum.
	/// </summary>
	public enum eTokenRule
	{
		/// <summary>
		/// Values are implicit from 0, so add new rules at the end to keep stored values.
		/// </summary>
		Absorb,
		Produce,
		Convert,
		Remove,
		Reflect,
	}
}
