using System;
using System.Collections.Generic;

namespace VALSAFEN
{
	/// <summary>
	/// Achievements completed on this machine, by their Steam achievement IDs; kept in the user config.
	/// </summary>
	[Serializable]
	public class AchievementData
	{
		public List<string> CompletedAchievements = new List<string>();
	}
}
