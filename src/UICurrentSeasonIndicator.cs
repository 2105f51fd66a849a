/*
 * Shows the current season: its view, moon image, days-elapsed counter, progress slider and
 * tooltip variables. SetSeason runs on Awake and on every ChangeSeasonCommand. At the start of
 * each GameRoundState, only the counter, moon image and slider are refreshed from the game's
 * current season.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UICurrentSeasonIndicator : MonoBehaviour
{
    public UISeasonView SeasonView;
    public Slider SeasonProgress;
    public UIImageView CurrentMoonImage;
    public UITextView DaysCount;
    public UIMultiTextView TooltipDetails;

    private void Awake()
    {
        // The command event is subscribed through the GameLogic type, while the state event uses
        // the SM.GameLogic instance; OnDestroy removes both.
        GameLogic.OnCommandExecute += OnCommandExecute;
        SM.GameLogic.OnStateStart += OnStateStart;
        SetSeason(SM.Game.CurrentSeason.Season);
    }


    private void OnDestroy()
    {
        GameLogic.OnCommandExecute -= OnCommandExecute;
        SM.GameLogic.OnStateStart -= OnStateStart;
    }

    private void OnStateStart(State state)
    {
        if (state is GameRoundState)
        {
            DaysCount?.SetValue($"{SM.Game.CurrentSeason.Round}/{SM.Game.CurrentSeason.End}");
            CurrentMoonImage?.SetID(SM.Game.CurrentSeason.Season.ID);
            // Casting both sides to float keeps the fraction: round 3 with an end of 10 gives 0.3,
            // where integer division would give 0.
            float seasonProgress = (float)(SM.Game.CurrentSeason.Round) / (float)SM.Game.CurrentSeason.End;
            SeasonProgress?.SetValue(seasonProgress);
        }
    }

    private void OnCommandExecute(ICommand command)
    {
        if (command is ChangeSeasonCommand changeSeasonCommand)
        {
            SetSeason(changeSeasonCommand.Season);
        }
    }


    private void SetSeason(Season season)
    {
        DaysCount?.SetValue($"{SM.Game.CurrentSeason.Round}/{SM.Game.CurrentSeason.End}");
        // The image uses the season passed in, while the counter and slider still read
        // SM.Game.CurrentSeason.
        CurrentMoonImage?.SetID(season.ID);
        float seasonProgress = (float)(SM.Game.CurrentSeason.Round) / (float)SM.Game.CurrentSeason.End;
        SeasonProgress?.SetValue(seasonProgress);
        SeasonView?.SetData(season);

        // Each value is a Func that runs whenever it is called, not at this point, and a null game
        // or season yields 0 instead of an exception.
        Dictionary<string, System.Func<string>> format = new()
        {
            { "days", () =>  $"{SM.Game?.CurrentSeason?.Round ?? 0}"},
            { "power_2", () =>  $"{SM.Game?.CurrentSeason?.End ?? 0}"},
        };
        TooltipDetails?.SetVariables(format);
    }
}
