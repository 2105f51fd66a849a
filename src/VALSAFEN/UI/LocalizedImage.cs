/*
 * Swaps an image view's sprite to match the current game language. The view picks a sprite at
 * Awake, then follows each language change for as long as it lives.
 */
using System.Collections.Generic;

using DG.Tweening;

using LogicEngine;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VALSAFEN.UI {
	public class LocalizedImage
	{
		public SystemLanguage	Language	;
		public Sprite			Image		;
	}

	public class UILocalizedImageView : UIImageView
	{
		/// <summary>
		/// Holds language and sprite pairs. When a language appears more than once, the first
		/// matching entry wins.
		/// </summary>
		public List<LocalizedImage> Images = new List<LocalizedImage>();

		public override void Awake()
		{
			base.Awake();

			// If no entry matches the language, SetImage receives null.
			SetImageByLanguage(GM.LocalizationManager.CurrentLanguage);

			GM.LocalizationManager.OnLangChanged += OnLangChanged;
		}

		public override void Destroy()
		{
			base.Destroy();

			// Detaching here keeps the localisation manager from calling into a destroyed view.
			GM.LocalizationManager.OnLangChanged -= OnLangChanged;
		}

		void OnLangChanged(SystemLanguage language)
		{
			SetImageByLanguage(language);
		}

		void SetImageByLanguage(SystemLanguage language)
		{
			SetImage(Images.Find(image => image.Language == language)?.Image);
		}
	}
}
