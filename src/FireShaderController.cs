/*
 * Gives the UI Image on this object its own instance of a fire material, set with two colours and
 * a random start offset.
 */
using UnityEngine.UI;
using UnityEngine;

public class FireShaderController : MonoBehaviour {
    
    private Image _image;
    private Material _material;
    public Material Material;

    public Color MainColor;
    public Color SecondaryColor;
    
    void Awake () 
    {
        SetData();
    }

    /// <summary>
    /// The material copy is made once and reused, but each call draws a new _StartOffset between 0
    /// and 1.
    /// </summary>
    public void SetData()
    {
        if (_image == null)
        {
            _image = GetComponent<Image>();
        }
      
        if (_material == null)
        {
            _material = Instantiate(Material);
            _image.material = _material;
        }
        
        _material.SetFloat("_StartOffset", Random.Range(0f, 1f));
        _material.SetColor("_MainColor", MainColor);
        _material.SetColor("_SecondaryColor", SecondaryColor);
        
        _image.material = _material;
    }

    /// <summary>
    /// Reapplies on inspector edits, which also draws a new offset.
    /// </summary>
    private void OnValidate()
    {
        SetData();
    }
}
