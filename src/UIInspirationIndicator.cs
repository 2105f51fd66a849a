/*
 * Tracks morale toward inspiration during a card battle. The bar, capped at 3, shows spells
 * played, and the counter counts down the rounds through round 3. Once round 3 has passed or
 * inspiration is gained, the bar drops to 0, the inactive icon shows and MoraleBarOff fires. It
 * rebinds on every data load and every new card battle, and the counters read the battle through
 * CardBattleState.instance.
 */
using System;
using LogicEngine;
using static VALSAFEN.GM;
using VALSAFEN.UI;
using Cards;
using DG.Tweening;
using DeInspektor.Attributes;
using UnityEngine;
using UnityEngine.UI;

public class UIInspirationIndicator : UIBaseElement
{
    public GameObject ActiveIcon;
    public GameObject InActiveIcon;
    public UITextView RoundsCounter;
    [AutoReference]
	public Slider Progress;

    bool _isInspired;
    CardBattleState _roundState;

    /// <summary>
    /// Static hooks for other code to react to the bar rising, completing and switching off; having
    /// no listeners is allowed.
    /// </summary>
    public static Action MoraleBarIncreases;
    public static Action MoraleBarCompleted;
    public static Action MoraleBarOff;

    void Awake()
    {
	    EventManager.OnGameDataLoaded += OnGameDataLoaded;
	    OnGameDataLoaded();
	}
    
    void OnGameDataLoaded()
    {
	    // Nothing is hooked until game logic exists; the next data load tries again.
	    if (SM.GameLogic == null)
		    return;
        if (SM.GameLogic.CurrentState is CardBattleState cardBattleState)
            Init(cardBattleState);
        
        // Each data load removes any earlier handlers before subscribing, so repeated loads add no
        // duplicates.
        SM.GameLogic.OnStateStart -= OnStateStart;
        GameLogic.OnCommandExecute -= OnCommandExecute;
        SM.GameLogic.OnStateStart += OnStateStart;
        GameLogic.OnCommandExecute += OnCommandExecute;
    }
    
    void OnCommandExecute(ICommand command)
    {
	    if (command is GetInspirationCommand {SpellInspiration: true} getInspirationCommand)
	    {
		    ActiveIcon.SetVisible(true);
		    MoraleBarCompleted?.Invoke();
		    // The active icon shows for one second and then gives way to the inactive icon.
		    // _isInspired is set at once, so the counters already treat the bar as finished.
		    DOVirtual.DelayedCall(1f, () =>
		    {
			    InActiveIcon.SetVisible(true);
			    ActiveIcon.SetVisible(false);
		    });
		    _isInspired = true;
	    }

	    if (command is AddMoraleCommand)
	    {
		    OnMoraleIncrease();
	    }
    }

    void Init(CardBattleState cardBattleState)
    {
	    if (Progress != null)
		    Progress.maxValue = 3;
        _isInspired = false;
	    ActiveIcon.SetVisible(false);
	    SetSpellCounter();
	    SetRoundCounter();
        // Init and OnStateStart both hook the round event; the earlier hook is removed first, so
        // round changes are handled once.
        WatchRounds(cardBattleState);
    }

    /// <summary>
    /// Moves the round handler from the previously watched battle to the new one, so only the
    /// current battle's round changes update the view.
    /// </summary>
    void WatchRounds(CardBattleState state)
    {
	    if (_roundState != null)
		    _roundState.CurrentRound.OnChanged -= OnRoundChanged;
	    _roundState = state;
	    _roundState.CurrentRound.OnChanged += OnRoundChanged;
    }

    void OnStateStart(State state)
    {
        if (state is CardBattleState cardBattleState)
        {
            _isInspired = false;
            ActiveIcon.SetVisible(false);
	        SetSpellCounter();
	        SetRoundCounter();
            WatchRounds(cardBattleState);
        }
    }

    void OnRoundChanged(Observable<int> arg1, int arg2, int arg3)
    {
	    SetRoundCounter();
    }

    void SetRoundCounter()
    {
	    int round = CardBattleState.instance.CurrentRound.Value;
	    InActiveIcon?.SetVisible(round > 3 || _isInspired);
	    if (round > 3 || _isInspired)
		    MoraleBarOff?.Invoke();
	    // Shows the rounds left: round 1 shows 3, round 3 shows 1 and round 4 shows 0.
	    RoundsCounter?.SetValue(4 - round);
	    SetSpellCounter();
    }

    void OnDestroy()
    {
	    EventManager.OnGameDataLoaded -= OnGameDataLoaded;
	    if (_roundState != null)
		    _roundState.CurrentRound.OnChanged -= OnRoundChanged;
	    SM.GameLogic.OnStateStart -= OnStateStart;
	    GameLogic.OnCommandExecute -= OnCommandExecute;
    }
    
    void OnMoraleIncrease()
    {
	    // MoraleBarIncreases fires only while the bar is live, but the progress value is refreshed
	    // either way.
	    if (CardBattleState.instance.CurrentRound.Value <= 3 && !_isInspired)
	    {
		    MoraleBarIncreases?.Invoke();
	    }
	    SetSpellCounter();
    }

    void SetSpellCounter()
    {
	    var moraleCount = CardBattleState.instance.SpellsPlayed.Value;

	    if (CardBattleState.instance.CurrentRound.Value > 3 || _isInspired)
	    {
		    Progress?.SetValue(0);
	    }
	    else
	    {
		    Progress?.SetValue(moraleCount);
	    }
    }
}
