/*
 * Advances the game to the next season. It gives the new season a random length, refreshes the
 * deposits that spawn in it and spawns parties at matching unfinished dwellings, then lets every
 * AI party react to the new season.
 */
namespace LogicEngine
{
    public class ChangeSeasonCommand : ICommand
    {
        public Season Season;

        public override string ToString()
        {
            // Reads the game's current season rather than the Season field, so before Execute it
            // names the old season.
            return $"New season: {SM.Game.CurrentSeason.Season}";
        }

        public ChangeSeasonCommand()
        {
        }

        public override void Execute()
        {
            // NextSeason must be read before CurrentSeason is replaced below, since the
            // replacement is built from it.
            Season = SM.Game.CurrentSeason.Season.NextSeason;
            // Round restarts at 1, and End is drawn with DM.Random between the season's Min and
            // Max.
            SM.Game.CurrentSeason = new CurrentSeason()
            {
                Season = Season,
                Round = 1,
                End = DM.Random(Season.Min, Season.Max),
            };
            foreach (var location in SM.Game.Map.Locations)
            {
                if (location is Deposit deposit && deposit.ResourceItem.SpawnSeasons.Contains(Season))
                {
                    deposit.UpdateDeposit(0);
                }

                if (!location.IsCompleted && location is Dwelling dwelling && dwelling.DwellingType.SpawningSeasons.Contains(Season))
                {
                    // Only dwellings with a SpawnRate of 0 spawn at the season change; others are
                    // left untouched here.
                    if (dwelling.DwellingType.SpawnRate == 0)
                    {
                        dwelling.SpawnParty();
                    }
                }
            }

            // The backward loop keeps indexes valid if CheckSeason removes its party from
            // AIParties.
            for (var i = SM.Game.Map.AIParties.Count - 1; i >= 0; i--)
            {
                SM.Game.Map.AIParties[i].CheckSeason(Season);
            }
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}
