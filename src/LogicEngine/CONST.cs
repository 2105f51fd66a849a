using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace LogicEngine
{
	public static partial class CONST
	{
		/// <summary>
		/// Maps a field's id or name to a reader for that field's payload. The lookups use ContainsKey,
		/// so this map must be filled before any field-by-field load, because a null map throws on the
		/// first record.
		/// </summary>
		private static Dictionary<string, DReadCONSTField> ReadField;

		/// <summary>
		/// Static delegates: null until something subscribes, so invoking them needs a null check.
		/// OnBeforeSerialize runs once at the start of every binary write, before any value is
		/// written, and at the start of the parameterless Serialize(). Handlers can adjust the values
		/// here and the change shows up in the same output. With no subscribers, the
		/// null-conditional call of the binary writer does nothing.
		/// </summary>
		public static Action OnBeforeSerialize;

		public static Action OnAfterSerialize;

		/// <summary>
		/// Raised at the start of every Deserialize call, before any value changes. Handlers still
		/// see the previous values here.
		/// </summary>
		public static Action OnBeforeDeserialize;

		/// <summary>
		/// Raised once all values have been read from a non-null record. It is not raised when
		/// Deserialize gets null.
		/// </summary>
		public static Action OnAfterDeserialize;

		/// <summary>
		/// Sets the shared field directly, with no range check, so any int including negatives is
		/// stored as given.
		/// </summary>
		public static void ChangeEventSkipChance(int Value) => EVENT_SKIP_CHANCE = Value;
		public static void ChangePartyMovePoints(int Value) => PARTY_MOVE_POINTS = Value;

	}
}
