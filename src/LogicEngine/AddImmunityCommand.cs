/*
 * Player commands that add or remove one condition-token immunity on a character's trait system.
 * Each Execute first asks CanExecute, so it quietly does nothing when the change would have no
 * effect: adding a token that is already present, or removing one that is absent.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine {
public class AddImmunityCommand : IPlayerCommand {
	public Character Character;
	public ConditionTokenType Token;
	public override string ToString() {
		return string.Format("COMMAND: Added immunity {0} on a {1}", Token, Character);
	}
	/// <summary>
	/// The owner reported is always the game logic's current player, whatever character the command
	/// targets.
	/// </summary>
	public override Player GetPlayer() {
		return SM.GameLogic.Player;
	}
	public AddImmunityCommand(Character character, ConditionTokenType token) {
		this.Character = character;
		this.Token = token;
	}
	public override void Execute() {
		if(!CanExecute())
			return;
		Character.TraitSystem.Immunities.Add(Token);
	}
	/// <summary>
	/// Guards against duplicates: if the token is already in Immunities, the add becomes a no-op.
	/// </summary>
	public override bool CanExecute() {
		if(Character.TraitSystem.Immunities.Contains(Token))
			return false;
		else
			return true;
	}
}

public class RemoveImmunityCommand : IPlayerCommand {
	public Character Character;
	public ConditionTokenType Token;
	public override string ToString() {
		return string.Format("COMMAND: Added immunity {0} on a {1}", Token, Character);
	}
	public Player GetPlayer() {
		return SM.GameLogic.Player;
	}
	public RemoveImmunityCommand(Character character, ConditionTokenType token) {
		this.Character = character;
		this.Token = token;
	}
	public override void Execute() {
		if(!CanExecute())
			return;
		Character.TraitSystem.Immunities.Remove(Token);
	}
	/// <summary>
	/// Removal is allowed only while the token is present, so Execute never asks the collection to
	/// remove a missing token.
	/// </summary>
	public override bool CanExecute() {
		if(Character.TraitSystem.Immunities.Contains(Token))
			return true;
		else
			return false;
	}
}

}
