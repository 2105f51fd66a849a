/*
 * Displays a sprite looked up by numeric ID or by name in a texture set, and hides itself when no
 * sprite is found. A view can mirror another one: with UseReference, it copies the reference's
 * sprite each time that view raises OnChange. When a transition effect is assigned, it receives
 * the sprite instead of the Image.
 */
using System;
using LogicEngine;
using Newtonsoft.Json;
using VALSAFEN.UI;
using VALSAFEN;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;


public class UIImageView : UIBaseView
{
	[SerializeField] protected TexturesDataSet TexturesSet;
	
	public Image Image;
	public ImageTransitionEffect TransitionEffect;
	public bool SetNativeSize;
	
	public bool UseReference;
	public UIImageView Reference;
	
	[HideInInspector]
	public Action OnChange;

	Sprite _sprite;
	public Sprite GetSprite => _sprite;

	/// <summary>
	/// This does nothing when no texture set is assigned.
	/// </summary>
	public void AssignRandomImage()
	{
		if (TexturesSet != null)
		{
			SetID(TexturesSet.DataList.PickRandom().ID);
		}
	}
	/// <summary>
	/// The isInit guard makes the repeated Init calls from SetID and SetImage cost nothing after
	/// the first. If no Image is assigned, the Image component on the same object is used.
	/// </summary>
	public override void Init()
	{
		if (isInit)
			return;
		
		base.Init();
		if (Image == null)
			Image = GetComponent<Image>();

		if (UseReference && Reference != null)
		{
			Reference.OnChange += OnReferenceChanged;
		}
	}

	public override void Destroy()
	{
		if (Reference != null)
		{
			Reference.OnChange -= OnReferenceChanged;
		}
		base.Destroy();
	}
	
	
	internal virtual void OnReferenceChanged()
	{
		SetImage(Reference.GetSprite);
	}
	

	/// <summary>
	/// Integer values are treated as texture IDs.
	/// </summary>
	public override void SetValue(int value)
	{
		SetID(value);
	}
	
	public override void SetID(long id)
	{
		base.SetID(id);
		Init();
		
		// With no texture set, the sprite stays null and the view hides itself.
		Sprite sprite = null;
		if (TexturesSet != null)
		{
			sprite = TexturesSet.GetSprite(id); 
		}
		
		SetImage(sprite);
	}





	
	/// <summary>
	/// When a transition effect is assigned, it alone receives the sprite, and OnChange is not
	/// raised. Otherwise the Image gets the sprite, is resized to its native size if requested, and
	/// OnChange notifies any view mirroring this one.
	/// </summary>
	public virtual void SetImage(Sprite sprite)
	{
		Init();
		_sprite = sprite;

		if (sprite == null)
		{
			Hide();
		}
		else
		{
			Show();
		}
		
		if (TransitionEffect != null)
		{
			TransitionEffect.SetImage(sprite);
		}
		else
		{
			if (Image != null)
			{
				Image.sprite = sprite;

				if (SetNativeSize)
				{
					Image.SetNativeSize();	
				}

				OnChange?.Invoke();
			}
		}
	}
	
	/// <summary>
	/// Unlike SetImage, this skips Init, the transition effect and native sizing. It sets the Image
	/// directly and raises OnChange.
	/// </summary>
	public virtual void SetImageImmediate(Sprite sprite)
	{
		
		_sprite = sprite;

		if (sprite == null)
		{
			Hide();
		}
		else
		{
			Show();
		}
		
		
		if (Image != null)
		{
			Image.sprite = sprite;
			
			OnChange?.Invoke();
		}
	}

	public TexturesDataSet GetTexturesSet()
	{
		return TexturesSet;
	}

	public void SetID(string id)
	{
		// The name is stored through base.SetValue, and the sprite is then looked up by name.
		base.SetValue(id);
		Init();
		
		Sprite sprite = null;
		
		if (TexturesSet != null)
			sprite = TexturesSet.GetSpriteByName(id, false); 
		
		SetImage(sprite);
	}
}
