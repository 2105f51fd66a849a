/*
 * Plain data holder with no behavior that groups a character with stats, inventory, trait, spell
 * class and a roster of the same type.
 */
using System.Collections.Generic;
using LogicEngine;

namespace VALSAFEN.UI {
	public class MulliganItem {
		public Character Character;
		public Stat HighestStat;
		public Stat WeakestStat;
		public Inventory Inventory;
		public Trait RandomTrait;
		public SpellClass SpellClass;
		/// <summary>
		/// Has no initializer, so it stays null until a caller assigns a list.
		/// </summary>
		public List<MulliganItem> Roster;
	}
}
