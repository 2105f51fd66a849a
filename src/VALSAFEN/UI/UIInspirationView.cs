/*
 * Shows an inspiration's trait, name, current and maximum points, a progress bar and paired
 * active/inactive indicators. It re-renders whenever UniRx per-frame observers see CurrentPoints
 * or MaxPoints change.
 */
using UniRx;
using LogicEngine;

namespace VALSAFEN.UI
{
	public class UIInspirationView : UIBaseDataView<Inspiration>
	{
		public UIImageView Icon;
		public UITextView Name;
		public UITextView Description;
		public UITraitView Trait;
		public UIIntValueView CurrentPoints;
		public UIIntValueView MaxPoints;
		public UISliderController Progressbar;
		public UIBaseElement IsActiveIndicator;
		public UIBaseElement IsInactiveIndicator;

		/// <summary>
		/// Recreated on each subscribe and disposed on unsubscribe, so observers tied to earlier
		/// data stop firing.
		/// </summary>
		CompositeDisposable disposable = new CompositeDisposable();

		internal override void DataEventsSubscribe()
		{
			base.DataEventsSubscribe();
			disposable = new CompositeDisposable();

			disposable.Add(Data.ObserveEveryValueChanged(inspiration => inspiration.CurrentPoints).Subscribe(UpdateValues));
			disposable.Add(Data.ObserveEveryValueChanged(inspiration => inspiration.MaxPoints).Subscribe(UpdateValues));
		}

		internal override void DataEventsUnsubscribe()
		{
			base.DataEventsUnsubscribe();
			disposable?.Dispose();
		}


		/// <summary>
		/// The unused int parameter lets this serve as the Subscribe callback. Either observed
		/// change refreshes every display, and the two indicators always show opposite states.
		/// </summary>
		void UpdateValues(int v = 0)
		{

			CurrentPoints?.SetData(Data.CurrentPoints, true);
			MaxPoints?.SetData(Data.MaxPoints, true);

			Progressbar?.SetRange(0, Data.MaxPoints);
			Progressbar?.SetValue(Data.CurrentPoints, true);

			IsActiveIndicator?.SetVisible(Data.CanActivate, false);
			IsInactiveIndicator?.SetVisible(!Data.CanActivate, false);
		}

		public override void InitData()
		{
			base.InitData();
			
			Trait?.SetData((Trait)Data.Trait, true);
			Name?.SetID(Data.Trait.Name_TagID);

			UpdateValues();
		}
	}
}
