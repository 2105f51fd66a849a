using UniRx;

namespace LogicEngine
{
    /// <summary>
    /// What an ability is run with (Ability.GetCommands, TraitSystem.RemoveTrait): the ability, its
    /// target and source, and the sides it can reach. In an encounter MageParty and EnemyParty are
    /// the battle's friends and enemies; on the map MapParty is the player's party.
    /// </summary>
    public class AbilityData
    {
        public Ability Ability;
        public IHasTokenSystem Target;
        public ReactiveCollection<BaseEntity> MageParty;
        public ReactiveCollection<BaseEntity> EnemyParty;
        public Location Location;
        public Danger Danger;
        public MovingParty MapParty;
        public object Source;
    }
}
