/*
 * Binds a toggle to a DLC's activation state through the Steam manager. On Awake it sets the
 * toggle from the stored state, then writes every later change back. An empty Content targets the
 * whole DLC; otherwise only that named content item is affected.
 */
using System.Collections.Generic;
using DeExtensions;
using VALSAFEN;
using UnityEngine;
using UnityEngine.UI;

public class DLCActivationControls : MonoBehaviour
{

	public int DLC;
	public string Content;
	public ExtensionsToggle Toggle;
	private List<int> DLCList => GM.SteamManager.DLCList;
	private List<string> DLCContentList => GM.SteamManager.GetDLCContent(DLC);

	void Awake()
	{
		if (Toggle != null)
		{
			var on = false;
			if (Content.IsNullOrEmpty())
			{
				on = GM.SteamManager.GetActiveDLC(DLC);
			}
			else
			{
				on = GM.SteamManager.GetActiveDLC_Content(DLC, Content);
			}
			Toggle.Set(on, false);
			Toggle.onValueChanged.AddListener(OnToggleChange);
		}
	}

	private void OnToggleChange(bool val)
	{
		if (Content.IsNullOrEmpty())
		{
			GM.SteamManager.SetActiveDLC(DLC, val);
		}
		else
		{
			GM.SteamManager.SetActiveDLC_Content(DLC, Content, val);
		}
	}
}
