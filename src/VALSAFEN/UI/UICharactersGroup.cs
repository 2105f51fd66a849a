/*
 * Character list group that, when ShowProfileOnClick is set, opens a profile form for the clicked
 * character after the base click handling.
 */
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
	public class UICharactersGroup : UIBaseGroupView<Character>
	{
		public bool ShowProfileOnClick = false;

		internal override void OnClick(Character data)
		{
			base.OnClick(data);
			if (ShowProfileOnClick)
			{
				var uiCharacterProfileForm = GM.UIManager.CreateForm<UICharacterProfileForm>();
				uiCharacterProfileForm?.Show(data);
			}
		}
	}
}
