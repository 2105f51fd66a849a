/*
 * Extends a mood range with a linked trait; one constructor starts empty at index zero, the other
 * takes tag, bounds and index from an existing range.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.Serialization;

namespace LogicEngine
{
    public class MoodTraitRange : MoodRange
    {
        public Trait MoodTrait;

        public MoodTraitRange()
        {
            MoodTrait = null;
            Index = 0;
        }

        /// <summary>
        /// MoodTrait is not set here, so it stays null until assigned.
        /// </summary>
        public MoodTraitRange(MoodRange moodRange)
        {
            Tag_TagID = moodRange.Tag_TagID;
            Min = moodRange.Min;
            Max = moodRange.Max;
            Index = moodRange.Index;
        }
    }
}
