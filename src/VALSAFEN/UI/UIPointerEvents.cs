/*
 * Pointer handler for one UI element. It raises enter and exit callbacks carrying the element's
 * data object and routes mouse clicks by button. Right clicks go to a data view on the same
 * GameObject, first asking it for details and then passing it the right click.
 */
using System;
using DG.Tweening;
using LogicEngine;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VALSAFEN.UI {
	/// <summary>
	/// Only one of these is allowed per GameObject, because the right-click path reads the
	/// GameObject's single data view.
	/// </summary>
	[DisallowMultipleComponent]
	public class UIPointerEvents : SerializedMonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
	{
		/// <summary>
		/// Hover callbacks are skipped entirely while this is null.
		/// </summary>
		public IData	DataObject	;

		/// <summary>
		/// Hidden from the inspector. These are set from code and receive DataObject.
		/// </summary>
		[HideInInspector]public Action<IData> OnEnter	;
		[HideInInspector]public Action<IData> OnExit	;

		public void OnPointerEnter(PointerEventData eventData)
		{
			if(DataObject == null)
				return;

			OnEnter?.Invoke(DataObject);

			Bubble(eventData, ExecuteEvents.pointerEnterHandler);
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			if(DataObject == null)
				return;

			OnExit?.Invoke(DataObject);

			Bubble(eventData, ExecuteEvents.pointerExitHandler);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			// Left and middle clicks are handled the same way.
			if(eventData.button == PointerEventData.InputButton.Left)
			{
				Bubble(eventData, ExecuteEvents.pointerClickHandler);
			}
			else if(eventData.button == PointerEventData.InputButton.Middle)
			{
				Bubble(eventData, ExecuteEvents.pointerClickHandler);
			}
			else if(eventData.button == PointerEventData.InputButton.Right)
			{
				// If no data view is attached to this GameObject, right clicks do nothing.
				UIBaseDataView view	= GetComponent<UIBaseDataView>();

				// ShowDetails runs before RightClick.
				view?.ShowDetails();
				view?.RightClick();
			}
		}

		void Bubble<T>(PointerEventData eventData, ExecuteEvents.EventFunction<T> eventFunction) where T : IEventSystemHandler
		{
		}
	}
}
