/*
 * Offers three driving forces, rebuilt on each Show; picking one hides the form and then raises
 * OnDrivingForceSelected.
 */
using System;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
	public class UIDrivingForceSelectionForm : UIForm
	{
		public Action<DrivingForce> OnDrivingForceSelected;
		DrivingForce[] Forces;

		public override void Init()
		{
			base.Init();
		}

		public void DrivingForceSelected(DrivingForce drivingforce)
		{
			Hide();
			OnDrivingForceSelected?.Invoke(drivingforce);
		}

		/// <summary>
		/// The index points into the array built by Show: 0 JusticeMercy, 1 KnowledgePower, 2
		/// Revenge; before any Show that array is null.
		/// </summary>
		public void DrivingForceSelected(int i)
		{
			DrivingForceSelected(Forces[i]);
		}

		public override void Show(bool immediate = false)
		{
			base.Show(immediate);
			Forces = new DrivingForce[]
			{
				GameData.DrivingForces_Obj.JusticeMercy,
				GameData.DrivingForces_Obj.KnowledgePower,
				GameData.DrivingForces_Obj.Revenge
			};
		}
	}
}
