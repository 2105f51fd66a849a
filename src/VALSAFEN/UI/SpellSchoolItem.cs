/*
 * Plain data pairing a character with a spell class and a party-presence flag.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
	public class SpellSchoolItem
	{
		public Character Character;
		public SpellClass SpellClass;
		public bool IsPresentInParty;
	}
}
