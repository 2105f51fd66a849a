/*
 * Fills a spell play's per-target data. TargetManager runs first, and any entries it supplies are
 * kept as they are. Otherwise the first target becomes main, the rest become splash, and the
 * caster is added as self when the spell has self abilities.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;

namespace Cards;

public class ChooseTargetCommand : ICommand
{
    public PlaySpellData PlaySpellData;

    /// <summary>
    /// These are views into the shared play data, so anything TargetManager writes into it is seen
    /// here.
    /// </summary>
    public List<BaseEntity> Targets => PlaySpellData.Targets;
    public BaseEntity       Owner => PlaySpellData.Owner;

    public bool WrongTarget;

    public override string ToString()
    {
        return $"{Owner} chooses {Targets.ElementsToString()}";
    }

    public ChooseTargetCommand(PlaySpellData playSpellData)
    {
        this.PlaySpellData = playSpellData;
    }

    public override void Execute()
    {
        TargetManager.GetTargets(PlaySpellData);

        if (!PlaySpellData.SpellTargetDatas.IsNullOrEmpty())
        {
            return;
        }

        // This needs at least one target. For example, targets A, B and C give A as main, and B
        // and C as splash.
        PlaySpellData.SpellTargetDatas.Add(new SpellTargetData
        {
            Owner      = this.Owner,
            Spell      = PlaySpellData.Spell,
            Target     = Targets[0],
            TargetType = "main",
        });

        SpellType spellType = PlaySpellData.Spell;
        for (int i = 1; i < Targets.Count; i++)
        {
            PlaySpellData.SpellTargetDatas.Add(new SpellTargetData
            {
                Owner      = this.Owner,
                Spell      = PlaySpellData.Spell,
                Target     = Targets[i],
                TargetType = "splash",
            });
        }

        if (spellType.SelfAbilities.Count != 0)
        {
            PlaySpellData.SpellTargetDatas.Add(new SpellTargetData
            {
                Owner      = this.Owner,
                Spell      = PlaySpellData.Spell,
                Target     = this.Owner,
                TargetType = "self",
            });
        }
    }

    public override bool CanExecute()
    {
        // Only the play data's primary Target has to be set.
        return PlaySpellData.Target != null;
    }
}
