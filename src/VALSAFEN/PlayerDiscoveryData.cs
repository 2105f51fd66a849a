/*
 * Serializable holder for a list of discovery cards, which starts empty.
 */
using System;
using System.Collections.Generic;

namespace VALSAFEN
{
    [Serializable]
    public class PlayerDiscoveryData
    {
        public List<DiscoveryCard> DiscoveryCards = new List<DiscoveryCard>();
        public PlayerDiscoveryData()
        {
        }
    }
}
