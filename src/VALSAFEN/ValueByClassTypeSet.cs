/*
 * Maps types to float values stored in an Odin-serialized asset. GetValue falls back to
 * DefaultValue for a null type or for a type with no entry, logging the miss only when
 * TrackMissingTypes is set. Lookups use the exact Type, so a subclass without its own entry gets
 * the default rather than its base class's value.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace VALSAFEN
{
    [Serializable]
    public class ValueByClassTypeSet : SerializedScriptableObject
    {
        [SerializeField] private Dictionary<Type, float> ValueDictionary = new Dictionary<Type, float>();

        public bool TrackMissingTypes;

        public float DefaultValue;

        public bool HasValue(Type type)
        {
            // Unlike GetValue, this needs a non-null type, because Dictionary.ContainsKey throws
            // ArgumentNullException for null.
            return ValueDictionary.ContainsKey(type);
        }

        public float GetValue(Type type)
        {
            if (type == null)
            {
                return DefaultValue;
            }
            
            if (ValueDictionary.ContainsKey(type))
            {
                return ValueDictionary[type];
            }

            if (TrackMissingTypes)
            {
                Debug.LogError("Proper type not found - " + type, this);
            }

            return DefaultValue;
        }
    }
}
