/*
 * Pairs a toggle with the language it stands for.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI {
	public class UILanguageButton : MonoBehaviour
	{
		public ExtensionsToggle	Toggle	;
		public SystemLanguage	Language;
	}
}
