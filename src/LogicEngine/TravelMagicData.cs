namespace LogicEngine
{
    /// <summary>
    /// Input of TravelMagicLogic: which travel magic is cast, by which map party, onto which hex.
    /// </summary>
    public class TravelMagicData
    {
        public TravelMagicType Magic;
        public MovingParty MapParty;
        public HexCoord TargetCoord;
    }
}
