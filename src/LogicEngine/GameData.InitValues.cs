namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Runs the ten passes in order: the first ones write IDs and editor names, the later ones
        /// the cross-references that look objects up by those names and indexes.
        /// </summary>
        public static void InitValues()
        {
            InitValues0();
            InitValues1();
            InitValues2();
            InitValues3();
            InitValues4();
            InitValues5();
            InitValues6();
            InitValues7();
            InitValues8();
            InitValues9();
        }
    }
}
