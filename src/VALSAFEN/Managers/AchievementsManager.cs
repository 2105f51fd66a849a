namespace VALSAFEN.Managers
{
    /// <summary>
    /// Gives access to the achievements completed on this machine, which the user config keeps.
    /// </summary>
    public class AchievementsManager
    {
        public AchievementData AchievementData => GM.UserConfigManager.GetAchievements();
    }
}
