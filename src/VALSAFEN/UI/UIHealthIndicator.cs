/*
 * Shows a character's health as text, a slider and a fill amount, and puts the same numbers in its
 * tooltip. InitData reads the Health stat once through SetHP. The values cached there are what the
 * tooltip later shows. The label tag ID can be set from outside through the ITag methods.
 */
using LogicEngine;

using UnityEngine;

namespace VALSAFEN.UI {
	public class UIHealthIndicator : UIBaseDataView<Character>, ITag
	{
		/// <summary>
		/// Tag ID for the tooltip header, read and written through SetTagID and GetTagID.
		/// </summary>
		public long NameTagID;

		/// <summary>
		/// Together with ShowMax, this picks the text format in SetHP.
		/// </summary>
		public bool ShowCurrent	;
		public bool ShowMax		;

		public UIBaseView		Amount			;
		public UISliderController	AmountSlider	;
		public UIImageFillView	FillView		;

		/// <summary>
		/// Cached by SetHP so the tooltip shows the same numbers as the display.
		/// </summary>
		int _currentHP;
		int _maxHP;

		System.IDisposable	_HPSubscribe;

		internal override void DataEventsSubscribe()
		{
			base.DataEventsSubscribe();
		}

		internal override void DataEventsUnsubscribe()
		{
			base.DataEventsUnsubscribe();

			if(Data != null)
			{
				_HPSubscribe?.Dispose();
			}
		}

		public override void InitData()
		{
			base.InitData();
			SetHP();
		}

		public override void Destroy()
		{
			base.Destroy();

			if(Data != null)
			{
				_HPSubscribe?.Dispose();
			}
		}

		void OnHPChanged(int hp)
		{
			SetHP();
		}

		void SetHP()
		{
			if(Data == null)
				return;

			// The maximum is fixed at 100 and the stat is clamped into 0..100. A Health stat of
			// 130 is shown as "100 / 100" with fill 1.0, and -5 is shown as "0 / 100" with fill 0.
			_maxHP		= 100;
			_currentHP	= Data.GetStatValue(GameData.Stats_Obj.Health);
			_currentHP	= Mathf.Clamp(_currentHP, 0, _maxHP);

			// With both flags off, the amount text is set to an empty string.
			string valueStr = "";

			if(ShowCurrent && ShowMax)
			{
				valueStr = _currentHP + " / " + _maxHP;
			}
			else if(ShowCurrent)
			{
				valueStr = _currentHP.ToString();
			}
			else if(ShowMax)
			{
				valueStr = _maxHP.ToString();
			}

			Amount?.SetValue(valueStr);

			AmountSlider?.SetRange(0, _maxHP);
			AmountSlider?.SetValue(_currentHP, true);
			// The float cast keeps the fill from truncating to 0 or 1. For example, 45 gives 0.45.
			FillView?.SetValue((float)_currentHP / _maxHP);
		}

		public override void OnTooltipShow(UIBaseTooltipTarget t)
		{
			base.OnTooltipShow(t);

			Tooltip.SetData(new TextTooltip()
			{
				HeaderID	= NameTagID,
				Description	= _currentHP + "/" +  _maxHP
			});
		}

		public void SetTagID(long id)
		{
			NameTagID = id;
		}

		public long GetTagID()
		{
			return NameTagID;
		}
	}
}
