/*
 * Serves as the game logic's client answer hook. Each command's completion callback is held either
 * until every registered holder is released or for a per-command delay. Holders are objects listed
 * under a command key, which defaults to an internal empty command. A key is removed once its list
 * empties, so IsActive is just whether any key remains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cards;
using DeExtensions;
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using UnityEngine;

public class DelayController : MonoBehaviour
{
	public static DelayController instance;
	private LogicEngine.ICommand _emptyCommand = new SimpleActionCommand(null);
	private Dictionary<ICommand, List<object>> _delayDict = new Dictionary<ICommand, List<object>>();
	[Range(0, 2)] public float DefaultDelay = .1f;
	public FloatDataSet DelayDataSet;
	public bool IsActive => _delayDict.Keys.Count > 0;
	/// <summary>
	/// These command types get no delay outside an encounter.
	/// </summary>
	private List<Type> _skipDelayOutsideEncounterCommands = new List<Type>()
	{
		(typeof(AddTokenCommand)),
		(typeof(RemoveTokenCommand)),
		(typeof(EntityReactCommand)),
	};

	void Awake()
	{
		instance = this;
		GameLogic.ClientCommandAnswer = ClientCommandAnswer;
		GM.EventManager.OnGameDataLoaded += OnGameDataLoaded;
		GM.EventManager.OnGameDataUnloaded += OnGameDataUnloaded;
	}

	private void OnGameDataUnloaded()
	{
		// Held delays are dropped when game data loads or unloads so no command waits on stale
		// holders; the answers still pending end with the unloaded game.
		_delayDict.Clear();
		StopAllCoroutines();
	}

	private void OnGameDataLoaded()
	{
		_delayDict.Clear();
	}

	public void AddDelay(float delay, object obj)
	{
		AddDelay(obj);
		// This holder releases itself after delay seconds.
		DOVirtual.DelayedCall(delay, () => { RemoveDelay(obj); });
	}

	public void AddDelay(object obj)
	{
		AddDelay(_emptyCommand, obj);
	}

	public void AddDelay(ICommand command, object obj)
	{
		if (!_delayDict.ContainsKey(command))
		{
			_delayDict.Add(command, new List<object>());
		}

		// Duplicate holders are ignored, so a single RemoveDelay releases an object.
		if (_delayDict[command].Contains(obj))
		{
			return;
		}

		_delayDict[command].Add(obj);
	}

	public void RemoveDelay(object obj)
	{
		RemoveDelay(_emptyCommand, obj);
	}

	public void RemoveDelay(ICommand command, object obj)
	{
		if (!_delayDict.ContainsKey(command))
		{
			return;
		}

		_delayDict[command].Remove(obj);
		if (_delayDict[command].IsNullOrEmpty())
		{
			_delayDict.Remove(command);
		}
	}

	void ClientCommandAnswer(ICommand command, Action onComplete)
	{
		// While any holder exists, the callback waits for all of them, regardless of the command's
		// own delay.
		if (_delayDict.Keys.Count > 0)
		{
			StartCoroutine(DelayCommand(onComplete, command));
		}
		else
		{
			var delay = GetDelay(command);

			if (delay > 0)
			{
				StartCoroutine(Delay(onComplete, delay));
			}
			else
			{
				onComplete?.Invoke();
			}
		}
	}

	private float GetDelay(ICommand command)
	{
		if (_skipDelayOutsideEncounterCommands.Contains(command.GetType())
		&& !SM.GameLogic.IsEncounter())
		{
			return 0;
		}
		// Looks up the delay by the command's type name and falls back to DefaultDelay when there
		// is no entry. For example, an AddTokenCommand inside an encounter with no entry waits 0.1
		// seconds.
		return DelayDataSet.GetData(command.GetType().Name)?.Value ?? DefaultDelay;
	}

	IEnumerator DelayCommand(Action onComplete, ICommand command)
	{
		while (_delayDict.Keys.Count != 0)
		{
			// Polls once per frame and completes on the first frame with no holders.
			yield return new WaitForUpdate();
		}

		onComplete?.Invoke();
	}

	IEnumerator Delay(Action onComplete, float delay)
	{
		yield return new WaitForSeconds(delay);
		onComplete?.Invoke();
	}
}
