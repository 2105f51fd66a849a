/*
 * Turns game-logic commands, engine state changes and quest messages into UI notifications and
 * scene switches. The constructor subscribes the handlers. OnCommandExecute picks a notification
 * form by command type, while OnStateStart and OnStateSet switch between the campaign, map and
 * encounter scenes. Two fields guard against repeat work: _currentState skips a state of the same
 * type as the last one handled, and _gameState stops a scene switch that is already in place.
 * Quest notifications raised during an encounter are held back until a PlayerTurnState arrives,
 * and loading game data resets both guards and replays the current state.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Cards;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
	/// <summary>
	/// Responsible for showing back scene, death, 
	/// wining, new quests and so on
	/// </summary>
	public class GameLogicEventsManager
    {
        /// <summary>
        /// Set by ShowCharacterDeath to the form it last created.
        /// </summary>
        private UICharacterDeathNotification _characterDeathForm;
        private UIGameEndForm _gameEndForm;
        /// <summary>
        /// Last handled state, compared by type only, so a new state object of the same type as the
        /// previous one is ignored. It is null after game data loads, so the next state is always
        /// handled.
        /// </summary>
        private LogicEngine.State _currentState;

        /// <summary>
        /// Use this for actions that should be done after encounter
        /// </summary>
        private readonly List<Action> _afterEncounterActions = new List<Action>();
        
        /// <summary>
        /// Encounter phases in which the battle is ending; trait-added and trait-progression
        /// notifications are not shown while the encounter is in one of these.
        /// </summary>
        private List<Type> encounterEndPhases = new List<Type>()
        {
            typeof(WinPhase),
            typeof(LosePhase),
            typeof(RetreatPhase)
        };

        /// <summary>
        /// Subscription happens during construction, so no further setup call is needed before
        /// events start arriving.
        /// </summary>
        public GameLogicEventsManager()
        {
            Init();
        }

        private void Init()
        {
            GameLogic.OnCommandExecute += OnCommandExecute;
            
            GM.EventManager.OnGameDataLoaded += OnGameDataLoaded;
            GM.EventManager.OnMapDataLoaded += OnMapDataLoaded;
            GM.EventManager.OnStateStart += OnStateStart;
            GM.EventManager.OnStateSet += OnStateSet;

            // Quest messages come through MessageHub rather than GM.EventManager.
            MessageHub.Subscribe<QuestCanCompleteMessage>(QuestCanComplete);
        }

        /// <summary>
        /// A map load with no active game in SM.Game changes nothing; otherwise every form is
        /// hidden before the map scene and core form are shown.
        /// </summary>
        private void OnMapDataLoaded(HexMap hexMap)
        {
            if (SM.Game == null)
            {
                return;
            }
            
            GM.UIManager.HideAllForms();
            ShowMapState();
        }

        /// <summary>
        /// Both guards are cleared first, because otherwise a load that lands in the same state
        /// type, or with _gameState still MAP, would be skipped by OnStateStart or ShowMapState.
        /// </summary>
        private void OnGameDataLoaded()
        {
            _gameState = EGameState.NONE;
            _currentState = null;
            UIConcoctingController.ResetCharacters();
            OnStateStart(SM.GameLogic.CurrentState);
        }
        
        /// <summary>
        /// The first matching branch shows its form and returns, and commands that match no branch
        /// do nothing. An AddTraitCommand whose trait fits no case falls through the later type
        /// checks without effect.
        /// </summary>
        private void OnCommandExecute(ICommand command)
        {
	        // Only trait additions whose Progression flag is false are shown here.
	        if (command is AddTraitCommand { Progression: false } addTraitCommand)
	        {
		        if (SM.GameLogic.IsEncounter()
		            && encounterEndPhases.Contains(CardBattleState.instance.CurrentPhase.GetType()))
		        {
			        return;
		        }

		        // The checks run in order, so a disease trait is shown as a disease even if it is
		        // also in the ChaosBurn group.
		        if (addTraitCommand.Trait is DiseaseTrait)
		        {
			        GM.UIManager.CreateForm<UINewDiseaseNotification>()?.Show(addTraitCommand);
			        return;
		        }
		        if (addTraitCommand.Trait is InjuryTrait)
		        {
			        GM.UIManager.CreateForm<UINewInjuryNotification>()?.Show(addTraitCommand);
			        return;
		        }
		        if (addTraitCommand.Trait is PoisonTrait)
		        {
			        GM.UIManager.CreateForm<UINewPoisonNotification>()?.Show(addTraitCommand);
			        return;
		        }
		        if (addTraitCommand.Trait.Groups.Contains(GameData.TraitGroups_Obj.ChaosBurn))
		        {
			        GM.UIManager.CreateForm<UINewChaosBurnNotification>()?.Show(addTraitCommand);
			        return;
		        }
	        }
	        
	        if (command is RemoveTraitCommand removeTraitCommand)
	        {
		        if (removeTraitCommand.Trait is DiseaseTrait)
		        {
			        GM.UIManager.CreateForm<UIDiseaseCuredNotification>()?.Show(removeTraitCommand);
			        return;
		        }
		        if (removeTraitCommand.Trait is InjuryTrait)
		        {
			        GM.UIManager.CreateForm<UIHealedInjuryNotification>()?.Show(removeTraitCommand);
			        return;
		        }
	        }
	        
	        if (command is ProgressionTraitCommand progressionTraitCommand)
	        {
		        if (SM.GameLogic.IsEncounter()
		            && encounterEndPhases.Contains(CardBattleState.instance.CurrentPhase.GetType()))
		        {
			        return;
		        }
		        
		        if (progressionTraitCommand.FutureTrait is DiseaseTrait)
		        {
			        GM.UIManager.CreateForm<UIDiseaseProgressionNotification>()?.Show(progressionTraitCommand);
			        return;
		        }
		        if (progressionTraitCommand.FutureTrait is InjuryTrait)
		        {
			        GM.UIManager.CreateForm<UIInjuryProgressionNotification>()?.Show(progressionTraitCommand);
			        return;
		        }
	        }

	        if (command is CharacterDeathCommand death)
	        {
		        GM.UIManager.CreateForm<UICharacterDeathNotification>()?.Show(death);
		        return;
	        }
	        
	        if (command is ChangeSeasonCommand changeSeasonCommand)
	        {
		        GM.UIManager.CreateForm<UINewSeasonNotification>()?.Show(changeSeasonCommand.Season);
		        return;
	        }
	        
	        if (command is AddQuestCommand addQuestCommand)
	        {
		        // New-quest notifications go through CreateQueuedForm rather than CreateForm, and
		        // the callback casts the form before calling Show.
		        GM.UIManager.CreateQueuedForm<UINewQuestNotification>(form => (form as UINewQuestNotification).Show(addQuestCommand.QuestGoal));
		        return;
	        }
	        
	        if (command is LearnSpellCommand learnSpellCommand)
	        {
		        GM.UIManager.CreateForm<UINewSpellNotification>()?.Show(learnSpellCommand);
		        return;
	        }

	        // Matched explicitly and ignored.
	        if (command is AllowSwapElementsCommand)
	        {
		        return;
	        }

	        if (command is ChangeHungerStateCommand changeHungerStateCommand)
	        {
		        // The hunger form is shown only on the step from Nourishment to Hunger. The
		        // starvation form is shown whenever the new state is Starvation, whatever the
		        // previous state was.
		        if (changeHungerStateCommand.HungerState == Dictionary.HungerStates_Obj.Hunger && changeHungerStateCommand.PrevHungerState == Dictionary.HungerStates_Obj.Nourishment)
		        {
			        GM.UIManager.CreateForm<UIHungerNotification>().Show(null);
			        return;
		        }
		        if (changeHungerStateCommand.HungerState == Dictionary.HungerStates_Obj.Starvation)
		        {
			        GM.UIManager.CreateForm<UIStarvationNotification>().Show(null);
			        return;
		        }
	        }

	        // Refreshes the view of the party the others merged into. The null-conditional chain
	        // does nothing if the party data, map object or view is missing.
	        if (command is MergePartyCommand mergePartyCommand)
	        {
		        PartyData partyData = GM.PartyManager.GetPartyData(mergePartyCommand.MergeTo);
		        partyData?.PartyMapObject?.PartyView?.Refresh();
		        return;
	        }
	        
	        if (command is MoralStoryResultCommand moralResultCommand)
	        {
		        GM.UIManager.CreateForm<UIMoralStoryResultForm>()?.Show(moralResultCommand);
		        return;
	        }
	        
	        if (command is AddNewCharacterCommand newCharacterCommand)
	        {
		        GM.UIManager.CreateForm<UINewCharacterNotification>()?.Show(newCharacterCommand);
	        }
        }

        /// <summary>
        /// Notifies only when the sender is a QuestGoal that can complete and whose stage requires
        /// action. During an encounter the notification is handed to _afterEncounterActions instead
        /// of being shown over the battle.
        /// </summary>
        private void QuestCanComplete(QuestCanCompleteMessage questCanCompleteMessage)
        {
            if (!(questCanCompleteMessage.Sender is QuestGoal questGoal))
            {
	            return;
            }
            
            if (questGoal.CanComplete && questGoal.Stage.RequiresAction)
            {
	            
	            if (SM.GameLogic.IsEncounter())
	            {
		            _afterEncounterActions.Enqueue(() =>
		            {
			            GM.UIManager.CreateForm<UIQuestCanCompleteNotification>()?.Show(questGoal);
		            });
	            }
	            else
	            {
		            GM.UIManager.CreateForm<UIQuestCanCompleteNotification>()?.Show(questGoal);
	            }
            }
        }

        private void ShowCharacterDeath(DeathState state)
        {
            _characterDeathForm = GM.UIManager.CreateForm<UICharacterDeathNotification>();
            _characterDeathForm.Show(state.Character);
        }

        private void ShowGameEnd(GameEndState gameEndState)
        {
            _gameEndForm = GM.UIManager.CreateForm<UIGameEndForm>();
            _gameEndForm.Show(gameEndState);
        }

        /// <summary>
        /// A state of the same type as _currentState is ignored. Any other state hides the
        /// encounter scene and unloads the battle unless it is a CardBattleState, and hides the
        /// campaign scene unless it is a CampaignState. Only PlayerTurnState updates _currentState
        /// here, so these hides run again on each later non-player-turn state.
        /// </summary>
        private void OnStateSet(State state)
        {
            if (_currentState?.GetType() == state.GetType())
            {
                return;
            }
            
            if (!(state is CardBattleState))
            {
                HideCardBattleState();
            }

            if (!(state is CampaignState))
            {
                HideCampaignState();
            }

            if (state is PlayerTurnState)
            {
                ShowMapState();
                // Deferred actions run and the list is then cleared, so each runs once; null
                // entries are skipped.
                _afterEncounterActions.ForEach(a => a?.Invoke());
                _afterEncounterActions.Clear();
                _currentState = state;
            }
        }

        /// <summary>
        /// The checks are independent ifs with no else, so a state matching several types runs each
        /// matching branch. Any state that matches sets _currentState.
        /// </summary>
        private void OnStateStart(State state)
        {
            if (_currentState?.GetType() == state.GetType())
            {
                return;
            }

            if (state is CampaignState campaignState)
            {
                ShowCampaignState(campaignState);
                _currentState = state;
            }

            if (state is CardBattleState)
            {
                ShowCardBattleState((CardBattleState)state);
                _currentState = state;
            }

            if (state is DeathState)
            {
                ShowCharacterDeath((DeathState)state);
                _currentState = state;
            }

            if (state is GameEndState)
            {
                ShowGameEnd((GameEndState)state);
                _currentState = state;
            }

            if (state is GameRoundState)
            {
                CheckHungerWarning(state as GameRoundState);
                _currentState = state;
            }

            if (state is PlayerTurnState)
            {
                ShowMapState();
                _afterEncounterActions.ForEach(a => a?.Invoke());
                _afterEncounterActions.Clear();
                _currentState = state;
            }
        }

        /// <summary>
        /// Warns only when the hunger day count is exactly 1; a count of 0 or 2 shows nothing.
        /// </summary>
        private void CheckHungerWarning(GameRoundState gameRoundState)
        {
            if (SM.Game.PlayerParty.GetHungerDaysCount() == 1)
                GM.UIManager.CreateForm<UIHungerWarningNotification>().Show(null);
        }

        /// <summary>
        /// Which scene set is currently active. It is kept apart from _currentState because the
        /// same scene set can persist across several engine states.
        /// </summary>
        private EGameState _gameState = EGameState.NONE;

        private enum EGameState
        {
            NONE,
            CAMPAIGN,
            MAP,
            ENCOUNTER
        }

        /// <summary>
        /// Map view: only the map scene is active, any encounter results form is hidden, and the
        /// core form is shown. The early return keeps repeated calls from redoing this.
        /// </summary>
        private void ShowMapState()
        {
            if (_gameState == EGameState.MAP)
            {
                return;
            }

            _gameState = EGameState.MAP;
            
            Utilities.SetSceneActive(GM.GameManager.CampaignScene, false);
            Utilities.SetSceneActive(GM.GameManager.MapScene, true);
            Utilities.SetSceneActive(GM.GameManager.EncounterScene, false);
            
            GM.UIManager.GetForm<UIEncounterResultsForm>()?.Hide();
            
            GM.UIManager.CreateForm<UIGameCoreForm>().Show(null);
        }

        /// <summary>
        /// Returns if the last handled state is already a campaign state or the campaign scenes are
        /// already active. Otherwise it activates the campaign scene, unloads the map and encounter
        /// scenes and then loads them again additively, so they start over, and swaps the core
        /// forms for the chamber form.
        /// </summary>
        private void ShowCampaignState(CampaignState campaignState = null)
        {
            if (_currentState is CampaignState)
            {
                 return;
            }

            if (_gameState == EGameState.CAMPAIGN)
            {
                return;
            }
            
            _gameState = EGameState.CAMPAIGN;
            
            Utilities.SetSceneActive(GM.GameManager.CampaignScene, true);
            Utilities.SetSceneActive(GM.GameManager.MapScene, false);
            Utilities.SetSceneActive(GM.GameManager.EncounterScene, false);
            
            SceneManager.UnloadSceneAsync(GM.GameManager.MapScene);
            SceneManager.UnloadSceneAsync(GM.GameManager.EncounterScene);
            
            SceneManager.LoadScene(GM.GameManager.MapScene, LoadSceneMode.Additive);
            SceneManager.LoadScene(GM.GameManager.EncounterScene, LoadSceneMode.Additive);

            GM.UIManager.HideCoreForms();
            GM.UIManager.CreateForm<UISpireMasterChamberForm>().Show(null);
        }

        /// <summary>
        /// Same two guards as ShowCampaignState. It activates only the encounter scene, hides the
        /// core forms and passes the state to the battle controller.
        /// </summary>
        private void ShowCardBattleState(CardBattleState cardBattleState)
        {
            if (_currentState is CardBattleState)
            {
                return;
            }

            if (_gameState == EGameState.ENCOUNTER)
            {
                return;
            }
            
            _gameState = EGameState.ENCOUNTER;
                    
            Utilities.SetSceneActive(GM.GameManager.CampaignScene, false);
            Utilities.SetSceneActive(GM.GameManager.MapScene, false);
            Utilities.SetSceneActive(GM.GameManager.EncounterScene, true);
            
            GM.UIManager.HideCoreForms();
            
            BattleController.instance.Init(cardBattleState);
        }

        private void HideCampaignState()
        {
            Utilities.SetSceneActive(GM.GameManager.CampaignScene, false);
        }

        /// <summary>
        /// Deactivates the encounter scene and unloads the battle controller. OnStateSet calls this
        /// for every new non-battle state type.
        /// </summary>
        private void HideCardBattleState()
        {
            Utilities.SetSceneActive(GM.GameManager.EncounterScene, false);

            BattleController.instance.Unload();
        }
    }
}
