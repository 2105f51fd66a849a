/*
 * Dresses a character in a fresh copy of a clothing item, or undresses them. Any worn clothes go
 * back to the party inventory, and the portrait is regenerated.
 */
using VALSAFEN.Portraits;

namespace LogicEngine {
public class ChangeClothesCommand : ICommand {
	public Character Character;
	public clItem Clothes;
	public override string ToString() {
		return string.Format("{0} is dressed in {1}", Character, Clothes);
	}
	public ChangeClothesCommand(Character character, clItem clothes) {
		this.Character = character;
		Clothes = clothes;
	}
	public override void Execute() {
		if (!CanExecute())
			return;

		if (Character.Dress != null) {
			Character.Party.Inventory.AddItem(Character.Dress);
		}

		if (Clothes == null) {
			Character.Dress = null;
		} else {
			// The chosen item leaves its own inventory, if it has one. The character then wears a
			// new single item of the same type rather than that instance.
			Clothes.Inventory?.RemoveItem(Clothes);
			Character.Dress = ItemLogic.CreateItem(Clothes.ItemType, 1);
		}


		PortraitGenerator.CreatePortrait(Character);
	}
	public override bool CanExecute() {
		// Refuses only when the same item type is already worn; undressing is always allowed.
		return Character.Dress == null || Clothes == null || Character.Dress.ItemType != Clothes.ItemType;
	}
}

}
