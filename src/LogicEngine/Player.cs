/*
 * Holds a player's Name and an AI flag as plain settable properties.
 */
namespace LogicEngine
{
	public class Player
	{
		public bool AI { get; set; }
		public string Name { get; set; }
	}
}
