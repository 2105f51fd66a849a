/*
 * Group of disease trait views that can all be tied to one character.
 */
using LogicEngine;

namespace VALSAFEN.UI {
	public class UIDiseaseTraitGroup : UIBaseGroupView<LogicEngine.DiseaseTrait>
	{
		Character _character;

		public void SetCharacter(Character character)
		{
			_character = character;

			// Only the views already in ViewsList at the time of the call receive the character.
			foreach(var ui in ViewsList)
			{
				((UIBaseDataView)ui).SetData(_character);
			}
		}
	}
}
