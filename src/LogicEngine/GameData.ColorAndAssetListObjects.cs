/*
 * Gives fixed slots in GameData's shared Colors, ColorTypes and AssetLists collections as named
 * static properties, so callers can write a name instead of an index. Each getter and setter reads
 * or writes the same slot of the shared collection, so assigning through a property replaces the
 * entry that every other reader of that slot sees. The slot numbers are fixed in code: if the
 * collections are loaded in another order, the properties return whatever sits at those positions.
 */
using VALSAFEN;

namespace LogicEngine
{
    public static partial class GameData
    {
        public static partial class Colors_Obj
        {
            /// <summary>
            /// Slots 49 through 59 of Colors, one per property in order; the numbers in the
            /// property names do not match the slot numbers.
            /// </summary>
            public static clColor SkinColor_05
            {
                get { return Colors[49]; }
                set { Colors[49] = value; }
            }
            public static clColor SkinColor_09
            {
                get { return Colors[50]; }
                set { Colors[50] = value; }
            }
            public static clColor SkinColor_14
            {
                get { return Colors[51]; }
                set { Colors[51] = value; }
            }
            public static clColor SkinColor_15
            {
                get { return Colors[52]; }
                set { Colors[52] = value; }
            }
            public static clColor SkinColor_16
            {
                get { return Colors[53]; }
                set { Colors[53] = value; }
            }
            public static clColor SkinColor_AshenSkin
            {
                get { return Colors[54]; }
                set { Colors[54] = value; }
            }
            public static clColor SkinColor_BlackSkin
            {
                get { return Colors[55]; }
                set { Colors[55] = value; }
            }
            public static clColor SkinColor_BlueSkin
            {
                get { return Colors[56]; }
                set { Colors[56] = value; }
            }
            public static clColor SkinColor_19
            {
                get { return Colors[57]; }
                set { Colors[57] = value; }
            }
            public static clColor SkinColor_GreenSkin
            {
                get { return Colors[58]; }
                set { Colors[58] = value; }
            }
            public static clColor SkinColor_21
            {
                get { return Colors[59]; }
                set { Colors[59] = value; }
            }
        }

        /// <summary>
        /// Slots 0, 1 and 2 of ColorTypes, read and written in place.
        /// </summary>
        public static class ColorTypes_Obj
        {
            public static clColorType Eyes
            {
                get { return ColorTypes[0]; }
                set { ColorTypes[0] = value; }
            }
            public static clColorType Skin
            {
                get { return ColorTypes[1]; }
                set { ColorTypes[1] = value; }
            }
            public static clColorType Hair
            {
                get { return ColorTypes[2]; }
                set { ColorTypes[2] = value; }
            }
        }

        public static class AssetLists_Obj
        {
            public static AssetList DiscoverAtStart
            {
                get { return AssetLists[0]; }
                set { AssetLists[0] = value; }
            }
            public static AssetList PrologueDiscover
            {
                get { return AssetLists[1]; }
                set { AssetLists[1] = value; }
            }
        }

        /// <summary>
        /// Delegate that takes a GBufferReader and returns nothing; with no access modifier it is
        /// private to GameData.
        /// </summary>
        delegate void DReadGameDataField(GBufferReader br);

    }
}
