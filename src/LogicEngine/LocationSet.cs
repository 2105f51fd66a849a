/*
 * Plain data pairing a rarity with a list of loot items.
 */
using System.Collections.Generic;
using VALSAFEN;

namespace LogicEngine
{
    class LocationSet
    {
        public clRarity Rarity;

        public List<clItem> Loot = new List<clItem>();
    }
}
