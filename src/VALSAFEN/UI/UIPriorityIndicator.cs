/*
 * Three-toggle priority selector mapping High, Normal and Low to 1, 0 and -1. InitData turns on
 * the toggle that matches Data. Toggle changes report a new value through OnValueChanged but do
 * not change Data themselves. The owner has to store the value and rebind for Data to follow.
 */
using System;

using LogicEngine;

using UnityEngine.UI;
using UnityEngine;

namespace VALSAFEN.UI {
	public class UIPriorityIndicator : UIBaseDataView<int>
	{
		public ExtensionsToggle	HighToggle		;
		public ExtensionsToggle	NormalToggle	;
		public ExtensionsToggle	LowToggle		;

		/// <summary>
		/// Raised with the newly chosen priority only when it differs from Data.
		/// </summary>
		public Action<int> OnValueChanged;

		public override void Init()
		{
			base.Init();

			LowToggle?.onValueChanged.AddListener(OnToggleChanged);
			NormalToggle?.onValueChanged.AddListener(OnToggleChanged);
			HighToggle?.onValueChanged.AddListener(OnToggleChanged);
		}

		void OnToggleChanged(bool b)
		{
			// If no toggle is on, value stays at Data and nothing is raised.
			int value = Data;

			// High is checked first, so with several toggles on, the highest wins. For example,
			// with Data 0 and High switched on, value becomes 1 and the event is raised with 1.
			if(HighToggle.IsOn)
				value = 1;
			else if(NormalToggle.IsOn)
				value = 0;
			else if(LowToggle.IsOn)
				value = -1;

			if(value != Data)
				OnValueChanged?.Invoke(value);
		}

		public override void InitData()
		{
			base.InitData();

			// Values outside -1..1 leave all three toggles as they were.
			switch(Data)
			{
				case -1:
					LowToggle.IsOn		= true;
					NormalToggle.IsOn	= false;
					HighToggle.IsOn		= false;
					break;
				case  0:
					LowToggle.IsOn		= false;
					NormalToggle.IsOn	= true;
					HighToggle.IsOn		= false;
					break;
				case  1:
					LowToggle.IsOn		= false;
					NormalToggle.IsOn	= false;
					HighToggle.IsOn		= true;
					break;
			}
		}
	}
}
