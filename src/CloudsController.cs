/*
 * Adds frame time times BaseSpeed to a running total each Update and passes it to the material's
 * _GameTime property.
 */
using UnityEngine;

public class CloudsController : MonoBehaviour
{
    public MeshRenderer MeshRenderer;

    public float BaseSpeed = 2;
    private float gameTime;
    private string speedVar = "_Speed";

    private void Update()
    {
        gameTime += Time.deltaTime * BaseSpeed;
        MeshRenderer.material.SetFloat("_GameTime", gameTime);
    }
}
