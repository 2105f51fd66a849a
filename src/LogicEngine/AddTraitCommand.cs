/*
 * Commands that add, remove or advance traits on a character, each able to produce a LogTrait
 * record of its change. A trait that belongs to a progression is not added directly when the
 * character already holds a stage of it. Instead, Execute picks the next stage and schedules a
 * ProgressionTraitCommand through game logic to run after this command.
 */
using System;

namespace LogicEngine {
public class AddTraitCommand : IPlayerCommand {
	public object Source;
	public Character Character;
	public Trait Trait;
	public int Duration;
	public bool Progression;
	public override string ToString() {
		return string.Format("COMMAND: Added trait {0} on a {1}", Trait, Character);
	}
	public Player GetPlayer() {
		return SM.GameLogic.Player;
	}
	/// <summary>
	/// A duration of 0 means the trait's DefaultDuration, so the stored Duration, which GetLog
	/// reports as Power, is 0 only when that default is 0.
	/// </summary>
	public AddTraitCommand(object source, Character character, Trait trait, int duration = 0) {
		Source = source;
		this.Character = character;
		this.Trait = trait;
		if (duration == 0)
			duration = trait.DefaultDuration;
		this.Duration = duration;
	}
	/// <summary>
	/// Stays true when the trait was routed into a progression or skipped. It is set to false only
	/// just before the direct AddTrait call.
	/// </summary>
	public bool NotBeingAdded = true;
	public override void Execute() {
		if (!CanExecute())
			return;

		if (Trait.Progression != null) {
			Trait currentTrait = null;
			// The last TraitOrder entry the character holds wins. With order [A, B, C] and both A
			// and B present, currentTrait is B.
			foreach (Trait t in Trait.Progression.TraitOrder) {
				if (Character.TraitSystem.Traits.Contains(t))
					currentTrait = t;
			}

			if (currentTrait != null) {
				Trait nextTrait;
				// If the requested stage is above the current one, the command jumps straight to
				// it. Otherwise the current trait advances one step via GetProgression, and if it
				// cannot progress, the command ends with nothing changed.
				if (Trait.GetStage() > currentTrait.GetStage())
					nextTrait = Trait;
				else if (currentTrait.CanProgress())
					nextTrait = currentTrait.GetProgression();
				else
					return;

				Progression = true;
				// The current trait is passed both as the log source and as the trait to remove.
				SM.GameLogic.AddAfterCommand(new ProgressionTraitCommand(currentTrait, Character, currentTrait,
					nextTrait), this);
				return;
			}
		}
		
		NotBeingAdded = false;
		Character.AddTrait(Trait, Duration);
	}
	public override bool CanExecute() {
		return true;
	}

	public LogTrait GetLog()
	{
		return new LogTrait()
		{
			Character = Character, Trait = Trait, Power = Duration, Source = Source, Added = true
		};
	}
}

public class RemoveTraitCommand : IPlayerCommand {
	public Character Character;
	public Trait Trait;
	public object Source;
	public override string ToString() {
		return string.Format("COMMAND: Removed trait {0} on a {1}", Trait, Character);
	}
	public Player GetPlayer() {
		return SM.GameLogic.Player;
	}
	public RemoveTraitCommand(Character character, Trait trait, object source) {
		this.Character = character;
		this.Trait = trait;
		Source = source;
	}
	public override void Execute() {
		if(!CanExecute())
			return;
		Character.RemoveTrait(Trait);
	}
	public override bool CanExecute() {
		return true;
	}

	public LogTrait GetLog()
	{
		return new LogTrait()
		{
			Character = Character, Trait = Trait, Source = Source, Added = false
		};
	}
}

public class ProgressionTraitCommand : IPlayerCommand {
	public object Source;
	public Character Character;
	public Trait PreviousTrait;
	public Trait FutureTrait;
	public override string ToString() {
		return string.Format("COMMAND: Progressing to {0} from {1} on a {2}", FutureTrait, PreviousTrait, Character);
	}
	public Player GetPlayer() {
		return SM.GameLogic.Player;
	}
	public ProgressionTraitCommand(object source, Character character, Trait prevTrait, Trait newTrait) {
		Source = source;
		this.Character = character;
		PreviousTrait = prevTrait;
		FutureTrait = newTrait;
	}
	public override void Execute() {
		if(!CanExecute())
			return;

		// The old stage is removed before the new one is added, so the character never holds both
		// stages at once.
		Character.RemoveTrait(PreviousTrait);
		Character.AddTrait(FutureTrait, 0);
	}
	public override bool CanExecute() {
		return true;
	}

	public LogTrait GetLog()
	{
		return new LogTrait()
		{
			Character = Character, Trait = FutureTrait, Power = FutureTrait.DefaultDuration, Source = Source, Added = true
		};
	}
}

}
