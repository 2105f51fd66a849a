/*
 * Collects per-encounter battle statistics by listening to command and battle-phase events, and
 * writes card draw and play counts to a CSV file. An init phase starts a new encounter record, and
 * a round-start phase opens a new round in it. Executed commands add drawn cards, cards played by
 * mages, spawned enemies and spawned mages to the current encounter. The saved sheet has one row
 * per distinct drawn card, with totals summed across all recorded encounters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LogicEngine;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Cards
{
	/// <summary>
	/// One encounter's record: enemy and mage names plus per-round card lists. The lists start
	/// empty, so adds need no null checks.
	/// </summary>
	[Serializable]
	public class EncounterAnalyticsData
	{
		public List<string> Enemies = new List<string>();
		public List<string> Mages = new List<string>();
		public List<RoundAnalyticsData> Rounds = new List<RoundAnalyticsData>();
		
		public void AddNewRound()
		{
			Rounds.Add(new RoundAnalyticsData());
		}

		public void AddDrawCard(PlayableCard card)
		{
			// A draw that produced no card, for example from an empty deck, records nothing.
			if (card == null)
			{
				return;
			}
			var roundData = GetCurrentRoundData();
			roundData.CardsDrawn.Add(card.CardType.EditorObjectName);
		}
		
		public void AddPlayCard(PlayableCard card)
		{
			var roundData = GetCurrentRoundData();
			roundData.CardsPlayed.Add(card.CardType.EditorObjectName);
		}

		/// <summary>
		/// Creates a first round on demand, so cards drawn before any round-start phase land in
		/// round one instead of failing on Last().
		/// </summary>
		private RoundAnalyticsData GetCurrentRoundData()
		{
			if (Rounds.Count == 0)
			{
				Rounds.Add(new RoundAnalyticsData());
			}
			
			return Rounds.Last();
		}

		public void AddEnemy(EncounterEntity enemy)
		{
			Enemies.Add(enemy.Type.EditorObjectName);
		}

		public void AddMage(Mage mage)
		{
			Mages.Add(mage.ToString());
		}
	}
	
	[Serializable]
	public class RoundAnalyticsData
	{
		public List<string> CardsDrawn = new List<string>();
		public List<string> CardsPlayed = new List<string>();
	}

	public static class AnalyticsManager
	{
		public static List<EncounterAnalyticsData> EncounterAnalyticsDataList = new List<EncounterAnalyticsData>();

		/// <summary>
		/// Starts as a record that is not in the list, so events before the first init phase are
		/// collected but never saved.
		/// </summary>
		private static EncounterAnalyticsData _currentEncounterData = new EncounterAnalyticsData();
		/// <summary>
		/// The CSV is written to the folder that contains Unity's data path.
		/// </summary>
		private static readonly string _AnalyticsPath = $"{Directory.GetParent(Application.dataPath)}/Analitics_Data.csv";

		/// <summary>
		/// Runs before the first scene loads, so the handlers are attached before any battle can
		/// start.
		/// </summary>
		[UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
		public static void  Init()
		{
			GameLogic.OnCommandExecute += OnCommandExecute;
			CardBattleState.OnPhaseExecute += OnPhaseExecute;
		}

		private static void OnPhaseExecute(BattlePhase phase)
		{
			if (phase is InitPhase)
			{
				_currentEncounterData = new EncounterAnalyticsData();
				EncounterAnalyticsDataList.Add(_currentEncounterData);
			}
			else if (phase is RoundStartPhase)
			{
				_currentEncounterData.AddNewRound();
			}
		}

		private static void OnCommandExecute(ICommand command)
		{
			if (command is NextPhaseCommand)
			{
				return;
			}
			
			if (command is PlayCardCommand playCardCommand)
			{
				// Only plays whose owner is a mage are counted; plays by any other owner are
				// ignored.
				if (playCardCommand.Owner is Mage)
				{
					_currentEncounterData.AddPlayCard(playCardCommand.PlayableCard);
				}
			}
			if (command is AddCardToHandCommand addCardToHandCommand)
			{
				_currentEncounterData.AddDrawCard(addCardToHandCommand.PlayableCard);
			}
			else if(command is SpawnEnemyCommand spawnEnemyCommand)
			{
				_currentEncounterData.AddEnemy(spawnEnemyCommand.EncounterEntity);
			}
			else if(command is SpawnMageCommand spawnMageCommand)
			{
				_currentEncounterData.AddMage(spawnMageCommand.Mage);
			}
		}

		public static void SaveToFile()
		{
			GenerateAnalyticsSheet();
			File.WriteAllText(_AnalyticsPath, GenerateAnalyticsSheet());
		}

		private static string GenerateAnalyticsSheet()
		{
			string result = "";
			//Distinct card IDS
			List<string> allCards = new List<string>(EncounterAnalyticsDataList.SelectMany(data => data.Rounds.SelectMany(r => r.CardsDrawn)).Distinct());
			List<string> drawCards = EncounterAnalyticsDataList.SelectMany(data => data.Rounds.SelectMany(r => r.CardsDrawn)).ToList();
			List<string> playedCards = EncounterAnalyticsDataList.SelectMany(data => data.Rounds.SelectMany(r => r.CardsPlayed)).ToList();
			
			result += "ID,DRAW,PLAY";
			result += Environment.NewLine;

			foreach (var id in allCards)
			{
				// Counts are totals across all encounters. For example, a card drawn 3 times and
				// played twice gives the row "id,3,2".
				result += $"{id},{drawCards.Count(cardID => cardID == id)},{playedCards.Count(cardID => cardID == id)}";
				result += Environment.NewLine;
			}
			
			return result;
		}
	}
}
