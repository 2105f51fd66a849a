using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace LogicEngine
{
	public static partial class CONST
	{
		private static Dictionary<string, DReadCONSTField> ReadField;

		/// <summary>
		/// Static delegates: null until something subscribes, so invoking them needs a null check.
		/// </summary>
		public static Action OnBeforeSerialize;

		public static Action OnAfterSerialize;

		public static Action OnBeforeDeserialize;

		public static Action OnAfterDeserialize;

		/// <summary>
		/// Sets the shared field directly, with no range check, so any int including negatives is
		/// stored as given.
		/// </summary>
		public static void ChangeEventSkipChance(int Value) => EVENT_SKIP_CHANCE = Value;
		public static void ChangePartyMovePoints(int Value) => PARTY_MOVE_POINTS = Value;

	}
}
