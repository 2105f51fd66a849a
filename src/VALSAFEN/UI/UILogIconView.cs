/*
 * Shows a log icon by creating a child view from a prefab chosen by the icon's ID, then forwards
 * integer values to that child. Each InitData destroys the previous child before creating a new
 * one, so rebinding never stacks children.
 */
using LogicEngine;

using UnityEngine;

namespace VALSAFEN.UI {
	public class UILogIconView : UIBaseDataView<clLogIcon>
	{
		/// <summary>
		/// Prefab lookup table keyed by the log icon's ID.
		/// </summary>
		public PrefabsDataSet		LogIconPrefabs;
		public GameObject			Content;

		public UITextView			ValueText;

		UIBaseDataView				_dataView	;

		public override void InitData()
		{
			base.InitData();

			DestroyContent();

			// Any missing link in the lookup yields null and ends in the early return below.
			var prefab = LogIconPrefabs?.GetData(Data.ID, true)?.Prefab;

			if( prefab == null )
			{
				// With no prefab found, the view logs the data and stays empty. Later integer
				// SetData calls then do nothing.
				Debug.Log("Prefab is null - "  + Data);
				return;
			}

			_dataView = GM.UIManager.CreateElementFromPrefab(prefab, Content.transform)
			                  ?.GetComponent<UIBaseDataView>();
		}

		public override void SetData(object data)
		{
			base.SetData(data);

			// Only int data is passed down, boxed as object, to the child's SetData.
			if(data is int value)
				_dataView?.SetData((object)value);
		}

		void DestroyContent()
		{
			_dataView?.Destroy();
			_dataView = null;
		}

		public override void Destroy()
		{
			base.Destroy();

			DestroyContent();
		}

		public override void OnTooltipShow(UIBaseTooltipTarget t)
		{
			base.OnTooltipShow(t);

			if(Data == null)
				return;

			Tooltip.SetData(new TextTooltip()
			{
				HeaderID = Data.Text_TagID
			});
		}
	}
}
