/*
 * Shows a party member through the view that matches its runtime type: a creature fills the
 * creature view with its type, and a character fills the character view.
 */
using System;
using LogicEngine;
using VALSAFEN.UI;

public class UIIPartyMemberGroup : UIBaseGroupView<IPartyMember> { }

public class UIIPartyMemberView : UIBaseDataView<IPartyMember>
{
	public UIImageView Icon;
	public UICreatureView CreatureView;
	public UICharacterView CharacterView;
	
	public override void InitData()
	{
		base.InitData();

		if (Data is Creature creature)
		{
			CreatureView?.SetData(creature.Type);
		}
		if (Data is Character character)
		{
			CharacterView?.SetData(character);
		}
	}
}
