/*
 * Copies its inspector values and references into the static FOWManager in Awake, then initialises
 * it, and advances it every frame after that.
 */
using FoW;
using static VALSAFEN.GM;
using UnityEngine;


public class FOWController : MonoBehaviour
{
    public byte HiddenValue = 255;
    public byte PartiallyExploredVal = 128;
    public byte ExploredVal;

    public FogOfWar FOW;
    public GameObject FowPlane;
    public Renderer Renderer;

    private void Awake()
    {
        FOWManager.HiddenValue = HiddenValue;
        FOWManager.PartiallyExploredVal = PartiallyExploredVal;
        FOWManager.ExploredVal = ExploredVal;
        FOWManager.FOW = FOW;
        FOWManager.FowPlane = FowPlane;
        FOWManager.Renderer = Renderer;
        FOWManager.InitFOW();
    }

    private void Update()
    {
        FOWManager.UpdateFOW();
    }
 
}
