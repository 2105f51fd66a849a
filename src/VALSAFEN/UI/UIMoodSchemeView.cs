/*
 * Shows a mood scheme's name and the traits of its mood states, sorted by ascending mood level.
 */
using System.Linq;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
	public class UIMoodSchemeView : UIBaseDataView<MoodScheme>
	{
		public UITextView Name;
		public UITraitsGroup TraitsGroup;

		public override void InitData()
		{
			base.InitData();
			
			Name?.SetID(Data.Name_TagID);

			if (TraitsGroup != null)
			{
				TraitsGroup.SortingComparison = SortingComparison;
				TraitsGroup.CreateGroup(Data.MoodStates.Select(range => range.Trait).ToList());
				TraitsGroup.SortItems();
			}
		}

		private int SortingComparison(Trait x, Trait y)
		{
			var moodX = x as MoodTrait;
			var moodY = y as MoodTrait;
			// Every trait here must be a MoodTrait. Level 1 sorts before level 3 because 1 - 3 is
			// negative.
			return moodX.Level - moodY.Level;
		}
	}
}
