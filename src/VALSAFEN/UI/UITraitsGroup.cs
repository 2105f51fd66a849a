/*
 * Passes a character to every trait view in the group so each can show details specific to that
 * character.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
	public class UITraitsGroup : UIBaseGroupView<Trait>
	{
		private Character _character;
		
		public void SetCharacter(Character character)
		{
			_character = character;

			foreach (UIBaseDataView<Trait> view in ViewsList)
			{
				view.SetData(_character);
			}
		}
		
	}
}
