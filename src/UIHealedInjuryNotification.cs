/*
 * Announces that an injury trait was removed from a character, and hides itself for any other
 * trait. Both explanation texts are hidden first, then one is shown based on the source: an item
 * type shows the intervention text, a trait duration shows the time text, and any other source
 * shows neither.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UniRx;

public class UIHealedInjuryNotification : UIForm
{
	public UITextView Header;
	public UITextView InterventionDescription;
	public UITextView TimeDescription;
	public UICharacterView CharacterView;
	public UIInjuryTraitView injuryTraitView;

	public void Show(RemoveTraitCommand removeTraitCommand)
	{
		if (removeTraitCommand.Trait is InjuryTrait injuryTrait)
		{
			Show();
			
			CharacterView?.SetData(removeTraitCommand.Character);
			injuryTraitView?.SetData(injuryTrait);
			InterventionDescription?.Hide();
			TimeDescription?.Hide();

			if (removeTraitCommand.Source is clItemType)
				InterventionDescription?.Show();
			else if (removeTraitCommand.Source is TraitDuration)
				TimeDescription?.Show();
		}
		else
			Hide();
	}
}
