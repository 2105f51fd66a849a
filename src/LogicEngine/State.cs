/*
 * A game-logic state that links to the state that was current when it was initialised, forming a
 * chain back to the root. Init records that link and raises OnStateCreate. SetPrevState queues a
 * command that returns to the linked state.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
	public abstract class State {
		public State PrevState;
		public bool IsExecuted = false;
		public bool IsComplete = false;
		public bool IsRunning = false;

		public virtual void Init ()
		{
			PrevState = SM.GameLogic.CurrentState;
			if (SM.GameLogic.OnStateCreate != null) {
				SM.GameLogic.OnStateCreate (this);
		}
		}

		public virtual void Execute ()
		{
			IsExecuted = true;
		}

		/// <summary>
		/// Walks the chain from this state to the root and prepends each state, so a root A and
		/// child B give "A | B | ".
		/// </summary>
		public string StringHierarchy {
			get{
				State current = this;
				string result = string.Empty;
				while (current != null) {
					result = result.Insert (0, current + " | ");
					current = current.PrevState;
				}
				return result;
			}
		}

		public List<Type> AllowedCommandTypes = new List<Type>();

		internal void SetPrevState ()
		{
			SM.GameLogic.AddCommand (new Cards.NextStateCommand (PrevState));
	}
	}
}
