/*
 * A player action that merges a completed spell scheme into another. It counts a spell played,
 * queues the discard of the mage's own scheme, and gives the target scheme a fresh instance of the
 * matching combo spell that keeps the target's element costs. It needs a combo for the two spell
 * types, a complete source scheme and an owner able to attack.
 */
using LogicEngine;

namespace Cards;

public class CreateComboSpellCommand : IPlayerCommand
{
    public SpellScheme SpellScheme;
    public SpellScheme TargetScheme;

    public override string ToString()
    {
        return $"{Owner} plays {SpellScheme} onto {TargetScheme}";
    }

    public BaseEntity Owner => SpellScheme.Owner;

    CardBattleState battleState => CardBattleState.instance;
    Mage            _mage      => Owner as Mage;

    public CreateComboSpellCommand(SpellScheme spellScheme, SpellScheme targetScheme)
    {
        SpellScheme = spellScheme;
        TargetScheme = targetScheme;
    }

    public override void Execute()
    {
        battleState.SpellsPlayed.Value++;
        SM.GameLogic.AddCommand(new DiscardSpellCommand(_mage));
        ComboSpellType comboSpellType = ComboSpellType.FindComboSpell(SpellScheme.SpellType, TargetScheme.SpellType);
        // The edits below go onto a new instance, so the found combo's own element costs are not
        // reassigned.
        ComboSpellType spellType = new ComboSpellType(comboSpellType);
        spellType.Name_TagID        = comboSpellType.Name_TagID;
        spellType.Description_TagID = comboSpellType.Description_TagID;
        spellType.ElementCosts      = TargetScheme.SpellType.ElementCosts;
        TargetScheme.SpellType      = spellType;
    }

    public override bool CanExecute()
    {
        return ComboSpellType.FindComboSpell(SpellScheme.SpellType, TargetScheme.SpellType) != null &&
            SpellScheme.IsComplete.Value && Owner.CanAttack();
    }

    public Player GetPlayer()
    {
        return SM.GameLogic.Player;
    }
}
