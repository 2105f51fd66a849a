/*
 * Serializable settings for a new game: starting characters and items, map seed, difficulty
 * modifiers, build version and tutorial flag.
 */
using System.Collections.Generic;
using LogicEngine;

namespace VALSAFEN
{
	[System.Serializable]
	public class NewGameData
	{
		public List<Character> Characters;
		public List<clItem> Items;
		public string MapSeed;
		public List<StringValue> DifficultyModifiers = new List<StringValue>();
		public string BuildVersion;
		public bool Tutorial = false;
	}
}
