/*
 * Shows a discovered hex effect as a card, filling its icon and texts from the card's effect type,
 * and marks the card's entries as seen each time it is filled.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;

public class UIHexEffectDiscoveryCardGroup : UIBaseGroupView<HexEffectDiscoveryCard> { }

public class UIHexEffectDiscoveryCardView : UIBaseDataView<HexEffectDiscoveryCard>
{
	public UIImageView Icon;
	public UITextView Name;
	public UITextView Description;
	public UITextView Effect;
	[AutoReference]
	public UIAbilityGroup MapAbilitiesGroup;
	
	HexEffectType _HexEffectType => Data.HexEffectType;

	public override void InitData()
	{
		base.InitData();
		Icon?.Show();
		Description?.Show();
		
		Icon?.SetID(_HexEffectType.ID);
		Name?.SetID(_HexEffectType.Name_TagID);
		Description?.SetID(_HexEffectType.Description_TagID);

		Effect?.Show();
		Effect?.SetID(_HexEffectType.Effect_TagID);
		// A zero effect tag also lists the card's abilities, with the group visible only when that
		// list has entries.
		if (_HexEffectType.Effect_TagID == 0)
		{
			var abilitites = Data.GetAbilitites();
			MapAbilitiesGroup?.SetVisible(abilitites.IsNullOrEmpty() == false);
			MapAbilitiesGroup?.CreateGroup(abilitites);
		}

		Data.UserSawAllEntries();
	}

	public override void Hide()
	{
		base.Hide();
		Icon?.Hide();
		Description?.Hide();
		Effect?.Hide();
		MapAbilitiesGroup?.Hide();
		// Destroying the group on hide lets the next InitData build it again.
		MapAbilitiesGroup?.DestroyGroup();
	}
}
