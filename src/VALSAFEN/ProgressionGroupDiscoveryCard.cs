/*
 * Discovery card backed by a progression group. Each time Source is read, the card's ID is looked
 * up in GameData.TraitProgression. GetTraits returns that group's TraitOrder list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LogicEngine;
using VALSAFEN.Portraits;

namespace VALSAFEN
{
    [Serializable]
    public class ProgressionGroupDiscoveryCard : DiscoveryCard
    {
        #region Properties

        /// <summary>
        /// Null when no group in GameData.TraitProgression has this ID, and GetTraits would then
        /// throw a NullReferenceException.
        /// </summary>
        public ProgressionGroup ProgressionGroup => Source as ProgressionGroup;
        public override IAsset Source => GameData.TraitProgression.Find((ProgressionGroup type) => type.ID == ID);

        #endregion

        #region Engine methods

        /// <summary>
        /// The group is handed to the DiscoveryCard base; Source is later found again by ID rather
        /// than read from this argument.
        /// </summary>
        public ProgressionGroupDiscoveryCard(ProgressionGroup data) : base(data)
        {
        }

        #endregion

        public List<Trait> GetTraits()
        {
            return ProgressionGroup.TraitOrder;
        }

    }

}
