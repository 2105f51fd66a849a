/*
 * Rebuilds the spline path and starts the particle system when enabled, including in edit mode,
 * and again on UI Init.
 */
using UnityEngine;
using VALSAFEN.UI;
using BLINDED_AM_ME;


[ExecuteInEditMode]
public class ParticlePathController : UIBaseElement {
    public SplinePath SplinePath;
	public ParticlePathFlow ParticlePathFlow;
	public ParticleSystem ParticleSystem;
	private void OnEnable () {
		Create();
	}
    
    public override void Init()
    {
        base.Init();
        Create();
    }

    private void Create()
    {
        this.SplinePath.CreateSpline();
        ParticleSystem.Play();
    }
}
