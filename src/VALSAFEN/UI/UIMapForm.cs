/*
 * Subscribes in Init to left clicks on map coordinates and opens a hex info form for the clicked
 * coordinate through the UI manager.
 */
using DG.DeInspektor;
using DG.DeInspektor.Attributes;
using LogicEngine;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
	public class UIMapForm : UIForm
	{	
		public override void Init()
		{
			base.Init();

			GM.EventManager.OnMapCoordLeftClick += OnMapDetails;
		}

		void OnMapDetails(LogicEngine.HexCoord coord)
		{
			OnMapCoordinatesSelect(coord);
		}

		private void OnMapCoordinatesSelect(HexCoord coord)
		{
			var form = GM.UIManager.CreateForm<UIMapHexInfoForm>();
			
			form?.Show(coord);
		}

	}
}
