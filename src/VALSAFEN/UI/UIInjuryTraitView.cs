/*
 * Shows an injury trait and, when its default duration is non-zero, that duration.
 */
using LogicEngine;

using UnityEngine;

namespace VALSAFEN.UI {
	public class UIInjuryTraitView : UIBaseDataView<InjuryTrait>
	{
		public UITraitView TraitView;

		public GameObject DurationPanel;
		public UITextView Duration;

		public override void InitData()
		{
			base.InitData();

			TraitView?.SetData(Data, true);
			// A DefaultDuration of 0 hides the panel. The text is still set.
			DurationPanel?.SetVisible(Data.DefaultDuration != 0);
			Duration?.SetValue(Data.DefaultDuration);
		}
	}
}
