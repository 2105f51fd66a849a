/*
 * Picks the party's Spine skin from the developer-support DLC: Supporter_Skin when its red
 * party-skin content is active, Default_Skin otherwise. It checks once on Awake and again on every
 * DLC or DLC-content activation event. The event arguments are ignored, because each check
 * re-reads the current state. The handlers are removed on destroy.
 */
using VALSAFEN;
using UnityEngine;
using SkeletonAnimation = Spine.Unity.SkeletonAnimation;
using DLC_Support_Developer_Content = VALSAFEN.DLC_Support_Developer_Content;

public class DLCPartySkinController : MonoBehaviour
{
	public SkeletonAnimation SkeletonAnimation;
	public string Default_Skin = "Blue";
	public string Supporter_Skin = "Crimson";

	private void Awake()
	{
		GM.SteamManager.OnDLCActivation += OnDlcActivation;
		GM.SteamManager.OnDLCContentActivation += OnDlcActivationContent;
		Check();
	}

	private void OnDestroy()
	{
		GM.SteamManager.OnDLCActivation -= OnDlcActivation;
		GM.SteamManager.OnDLCContentActivation -= OnDlcActivationContent;
	}

	private void OnDlcActivationContent(int arg1, string arg2, bool arg3)
	{
		Check();
	}

	private void OnDlcActivation(int arg1, bool arg2)
	{
		Check();
	}

	private void Check()
	{
		SkeletonAnimation.skeleton.SetSkin(GetActiveSkin());
	}

	private string GetActiveSkin()
	{
		if (GM.SteamManager.GetActiveDLC_Content(SteamManager.DLC_Support_Developer,
			DLC_Support_Developer_Content.Party_Skin_Red))
		{
			return Supporter_Skin;
		}

		return Default_Skin;
	}
}
