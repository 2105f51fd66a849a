/*
 * Drives a character editor screen. It generates random characters, shows their portrait, name and
 * gender, and lets the user change gender, name, face and origins. It also keeps a list of saved
 * characters, serialized with JsonString to a file in the data folder. Once the portrait loader
 * reports that every part is loaded, the saved characters are read back and a new random character
 * is shown. Each appearance change goes through CreatePortrait, which queues a render on
 * PortraitGenerator; when the sprite returns, the stored face and both portrait views are
 * refreshed. A second set of export widgets mirrors the name, origins and portrait so the export
 * render texture can be written out as PNG, and CurrentCharacter is the state most handlers share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Papae.UnitySDK.Managers;

namespace VALSAFEN.Portraits
{
	public partial class PortraitGeneratorController : MonoBehaviour
	{
		public PortraitGeneratorControls GeneratorControls;
		public CharacterDataGroup CharacterDataGroup;
		public PortraitView PortraitView;
		public List<CharacterData> Characters = new List<CharacterData>();
		public Toggle GenderMaleToggle;
		public Toggle GenderFemaleToggle;
		public Button NewPortraitButton;
		public Button SaveCharacterButton;
		public Toggle EditCharacterToggle;
		public Button ExportPortraitButton;
		public Button ExportCharacterButton;
		public Button ShowExplorerButton;
		public Button ReloadButton;
		public Button RandomNameButton;
		public CanvasGroup ControlsGroup;
		public CanvasGroup GendersGroup;
		public GameObject ControlsBlocker;
		public TMP_InputField BioInputField;
		public TMP_InputField NameInputField;

		[Space]
		public UICustomOriginsGroup OriginGroup;

		[Space]
		public CanvasGroup NameBackground;
		public CanvasGroup BioBackground;

		[Space]
		public PortraitView PortraitViewExport;
		public UICustomOriginsGroup OriginGroupExport;
		public TMP_InputField BioInputFieldExport;
		public TMP_InputField NameInputFieldExport;

		public RenderTexture CharacterExportRenderTexture;

		/// <summary>
		/// Time of the last accepted OnAddCharacterClick, used to drop repeat clicks within one
		/// second.
		/// </summary>
		private DateTime timerDate = DateTime.UtcNow;

		public CharacterData CurrentCharacter;
		private List<CustomOriginData> OriginDatas = new List<CustomOriginData>();
		/// <summary>
		/// Starts true, so the screen opens editable; EditCharacterToggle changes it.
		/// </summary>
		private bool canEdit = true;
		public AudioClip BackgroundMusic;

		private void Awake()
		{
			// Buttons and toggles are null-checked here, but the groups, input fields and controls
			// used below are accessed directly and must be assigned.
			NewPortraitButton?.onClick.AddListener(CreateRandomCharacterClick);
			SaveCharacterButton?.onClick.AddListener(SaveCharacterClick);
			EditCharacterToggle?.onValueChanged.AddListener(EditCharacterClick);
			ExportPortraitButton?.onClick.AddListener(ExportPortraitClick);
			ExportCharacterButton?.onClick.AddListener(ExportCharacterClick);
			ShowExplorerButton?.onClick.AddListener(ShowExportedPortraitsClick);
			ReloadButton?.onClick.AddListener(ReloadPortraitsClick);
			GenderMaleToggle?.onValueChanged.AddListener(OnGenderChangeClick);
			GenderFemaleToggle?.onValueChanged.AddListener(OnGenderChangeClick);
			RandomNameButton?.onClick.AddListener(OnRandomNameClick);

			GeneratorControls.OnPortraitDataChanged += OnPortraitDataChanged;
			GeneratorControls.OnClothingDataChanged += OnClothingDataChanged;

			CharacterDataGroup.OnSelectItem += OnSelectItem;
			CharacterDataGroup.OnRemoveItem += OnRemoveItem;

			BioInputField.onEndEdit.AddListener(OnBioEdit);
			NameInputField.onEndEdit.AddListener(OnNameEdit);

			OriginGroup.OnSelectItem += OnOriginSelect;
			OriginGroup.OnRemoveItem += OnRemoveOrigin;

			GM.LocalizationManager.OnLangChanged += OnLangChanged;

			// Applies the starting edit state so the UI matches canEdit from the first frame.
			SetEdit();
		}

		private void OnDestroy()
		{
			GM.LocalizationManager.OnLangChanged -= OnLangChanged;
		}

		private void OnAddCharacterClick()
		{
			// Acts only when more than one second has passed; a click 0.4 s after the last one is
			// ignored and does not reset the timer.
			if (DateTime.UtcNow - timerDate > TimeSpan.FromSeconds(1))
			{
				timerDate = DateTime.UtcNow;
				CreateRandomCharacterClick();
				// Create then save, so the new random character is added to Characters and written
				// to disk.
				SaveCharacterClick();
			}
		}

		private void OnRemoveOrigin(CustomOriginData customOriginData)
		{
			// Rebuilds the export copy of the origins and writes the list to disk.
			UpdateExport();
			SaveCharacters();
		}

        private void OnCustomOriginUpdate(CustomOriginData customOriginData)
        {
			OriginGroup.Refresh();
			UpdateExport();
		}

		private void UpdateExport()
		{
			// Does nothing if no export origin group is assigned; CurrentCharacter must be set.
			OriginGroupExport?.CreateGroup(CurrentCharacter.CustomOrigins);
		}

		private void OnOriginSelect(CustomOriginData customOriginData)
		{
		}

		private void OnNameEdit(string val)
		{
			// Edits made before any character exists are ignored.
			if (CurrentCharacter == null)
				return;
			CurrentCharacter.CustomName = val;
			// Keeps the export field in step; the name reaches disk only on the next save.
			NameInputFieldExport.text = val;
		}

        private void OnBioEdit(string val)
		{
			if (CurrentCharacter == null)
				return;
			// Reapplies the whole character, which includes queuing a fresh portrait render.
			SetCharacter(CurrentCharacter);
		}

		private void OnLangChanged(SystemLanguage systemLanguage)
		{
			if (CurrentCharacter == null)
				return;
			// SetName keeps a custom name and only refreshes the generated one.
			SetName(CurrentCharacter);
			SetBiography(CurrentCharacter);
		}

        private void OnRandomNameClick()
        {
            var name = GameData.CharacterNames.PickRandom().Name;

            // Writing CustomName as well means SetName keeps this choice after a language change.
            NameInputField.text = name;
            NameInputFieldExport.text = name;
            CurrentCharacter.CustomName = name;

        }

        private void OnGenderChangeClick(bool val)
        {
            if (CurrentCharacter == null)
                return;

            // Reads both toggles rather than the argument, since either toggle's change calls
            // this; if both are off, the gender stays as it was.
            if (GenderMaleToggle.isOn)
                CurrentCharacter.Character.Gender = Dictionary.Gender_Obj.Male;
            if (GenderFemaleToggle.isOn)
                CurrentCharacter.Character.Gender = Dictionary.Gender_Obj.Female;

            // The new render reaches the views through OnCreatePortrait once it completes.
            CreatePortrait(CurrentCharacter.Character.GetPortraitData());
        }

        private void EditCharacterClick(bool active)
        {
            canEdit = active;
            
            SetEdit();
        }

		private void SetEdit()
		{
			if (canEdit)
			{
                // Editable state: fields writable, controls interactive, blocker hidden, and
                // everything faded to full opacity over 0.5 s.
                NameInputField.readOnly = false;
                BioInputField.readOnly = false;

                ControlsGroup.interactable = true;
                GendersGroup.interactable = true;
                RandomNameButton.interactable = true;
                ControlsBlocker.gameObject.SetActive(false);

                NameBackground.DOFade(1, .5f);
                BioBackground.DOFade(1, .5f);

                ControlsGroup.DOFade(1, .5f);
                GendersGroup.DOFade(1, .5f);
            }
            else
            {
                // Read-only state: the blocker is shown, the backgrounds fade out, and the groups
                // dim to 0.8 for controls and 0.5 for genders.
                NameInputField.readOnly = true;
                BioInputField.readOnly = true;

                ControlsGroup.interactable = false;
                GendersGroup.interactable = false;
                RandomNameButton.interactable = false;
                ControlsBlocker.gameObject.SetActive(true);

                NameBackground.DOFade(0, .5f);
                BioBackground.DOFade(0, .5f);

                ControlsGroup.DOFade(.8f, .5f);
                GendersGroup.DOFade(.5f, .5f);

            }
        }

        /// <summary>
        /// The saved character list is stored directly in the data folder as Characters.dat.
        /// </summary>
        private static string saveFilePath => Application.dataPath + "/Characters.dat";
		private void ExportCharacterClick()
		{
			var tex = this.CharacterExportRenderTexture;

			// Makes the export render texture active so ReadPixels copies from it.
			RenderTexture.active = tex;
			// RGB24 drops alpha, so the exported PNG is opaque.
			Texture2D tex2d = new Texture2D(tex.width, tex.height, TextureFormat.RGB24, tex.useMipMap);
			tex2d.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
			tex2d.Apply();

			var data = tex2d.EncodeToPNG();
			if (!Directory.Exists(Application.dataPath+ "/SavedCharacters/"))
			{
				Directory.CreateDirectory(Application.dataPath + "/SavedCharacters/");
			}
			// The name combines the shown portrait ID and realtimeSinceStartup, e.g.
			// Character_42_103.7.png.
			File.WriteAllBytes(Application.dataPath + "/SavedCharacters/Character_" + PortraitView.Data.ID +"_"+ Time.realtimeSinceStartup + ".png", data);
		}

		private void SaveCharacterClick()
		{
			// Matched by ID, so saving a character already in the list refreshes its view instead
			// of adding a duplicate.
			var fbx = Characters.Find(x => x.ID == CurrentCharacter.ID);
			if (fbx == null)
			{
				Characters.Add(CurrentCharacter);
				// Rebuilds the whole list view after adding.
				CharacterDataGroup.CreateGroup(Characters);
			}
			else
			{
                // A view with this ID must exist in ViewsList.
                CharacterDataGroup.ViewsList.Find(data=>data.Data.ID==fbx.ID).InitData();
			}
			CharacterDataGroup.Select(CurrentCharacter);
			SaveCharacters();
		}
		private void SaveCharacters()
		{
			// Serializes the entire list on each save, replacing the file's previous content.
			var s = JsonString.Serialize(typeof(List<CharacterData>), Characters, true);
			if (!Directory.Exists(Application.dataPath + "/SavedPortraits/"))
			{
				Directory.CreateDirectory(Application.dataPath + "/SavedPortraits/");
			}
			File.WriteAllText(saveFilePath, s);
		}

		private void LoadCharacters()
		{
			// Without a save file, the current list is kept.
			if (!File.Exists(saveFilePath))
				return;

			var str = File.ReadAllText(saveFilePath);
			// Replaces the list object, then calls Init on every loaded entry before the view is
			// rebuilt.
			Characters = (List<CharacterData>)JsonString.Deserialize(typeof(List<CharacterData>), str);
			foreach (var character in Characters)
			{
				character.Init();
			}
			CharacterDataGroup.CreateGroup(Characters);
		}




		private void Start()
		{
			GM.GameManager.Init();
			ShowlLoading();
			AudioController.Instance.PlayBGM(BackgroundMusic, MusicTransition.CrossFade, 5);
		}

		private void ShowlLoading()
		{
			var loadingForm = GM.UIManager.SetLoading(true);
			// Progress is current divided by total, e.g. 3 of 12 parts gives 0.25; the float cast
			// prevents integer division.
			PortraitsLoader.OnPartLoaded += (current, total) =>
			 {
				 loadingForm.SetProgress((float)current / total);
			 };
			// Saved characters are loaded, and the first random character is created, only after
			// every part is ready.
			PortraitsLoader.OnAllPartsLoaded += () =>
			{
				GM.UIManager.SetLoading(false);
				LoadCharacters();
				CreateRandomCharacterClick();
			};
		}

        public void ShowExportedPortraitsClick()
		{
            // Opens the folder through a file URL with the platform's default handler.
            Application.OpenURL("file://" + Application.dataPath + "/SavedPortraits/");
		}
        public void ShowExportedCharactersClick()
		{
            Application.OpenURL("file://" + Application.dataPath + "/SavedCharacters/");
		}

        private void ExportPortraitClick()
        {
            // Exports the sprite texture currently shown in the main view.
            var texture = PortraitView.Data.Portrait.texture;

            var data = texture.EncodeToPNG();

            if (!Directory.Exists(Application.dataPath + "/SavedPortraits/"))
            {
                Directory.CreateDirectory(Application.dataPath + "/SavedPortraits/");
            }

            File.WriteAllBytes(Application.dataPath + "/SavedPortraits/Portrait_" + PortraitView.Data.ID + "_" + Time.realtimeSinceStartup + ".png", data);

            Texture2D longexposure = new Texture2D(texture.width, texture.height, TextureFormat.RGB24, false);

            longexposure.LoadRawTextureData(texture.GetRawTextureData());
        }
        /// <summary>
        /// Reverses the row order of a tightly packed RGB buffer: row r moves to height - 1 - r, so
        /// with height 4, rows 0 and 3 swap. raw must hold at least width * height * 3 bytes.
        /// </summary>
        private static byte[] VerticallyFlipRgb(byte[] raw, int width, int height)
        {
            int stride = width * 3; // 3 = number of channels for RGB
            var flipped = new byte[raw.Length];
            for (int row = 0; row < height; ++row)
            {
                Buffer.BlockCopy(raw, (height - row - 1) * stride, flipped, row * stride, stride);
            }
            return flipped;
        }

        private void OnRemoveItem(CharacterData data)
		{
			RemoveCharacter(data);
		}

		private void RemoveCharacter(CharacterData data)
		{
			// Removes only when a character with the same ID is listed; Remove itself then matches
			// by reference, since CharacterData does not override Equals.
			if (Characters.Find(x => x.ID == data.ID) != null)
			{
				Characters.Remove(data);
				CharacterDataGroup.RemoveItem(data);
			}
		}

		private void OnSelectItem(CharacterData data)
		{
			// A null selection leaves the current character unchanged.
			if (data != null)
				SetCharacter(data);
		}

		private void OnPortraitDataChanged(PortraitData data)
		{
			// Updates the stored face before rendering, so the character matches the controls.
			CurrentCharacter.Character.Face = GetCharacterFace(data);
			CreatePortrait(data);
		}

        private void CreatePortrait(PortraitData portraitData)
        {
            // Queues a render; when it completes, OnCreatePortrait refreshes the face and the
            // views.
            PortraitGenerator.CreatePortrait(portraitData, id =>
            {
                if (portraitData.ID == id)
                {
                    OnCreatePortrait(portraitData);
                }
            });
        }

        private void ReloadPortraitsClick()
		{
			PortraitGenerator.ReloadPortraits();
		}

		private void CreateRandomCharacterClick()
		{
			var ch = CharacterGenerator.GenerateCharacter(null);
			CurrentCharacter = new CharacterData(ch);
			SetCharacter(CurrentCharacter);
			// Clears the list selection because the new character is not saved yet.
			CharacterDataGroup?.Select(null);
		}
		private void SetCharacter(CharacterData character)
		{
			CurrentCharacter = character;
			SetName(character);
			SetGender(character.Character.Gender);
			SetBiography(character);

			// Only the portrait arrives later; the name, gender, biography and controls update
			// immediately.
			CreatePortrait(character.Character.GetPortraitData());

			GeneratorControls.SetPortraitData(character);
			OriginGroup?.CreateGroup(character.CustomOrigins);
			UpdateExport();
			// Selects the first origin when there are any.
			if (!character.CustomOrigins.IsNullOrEmpty())
				OriginGroup?.Select(OriginGroup.DataList[0]);
		}

		private void SetName(CharacterData characterData)
		{
			if (characterData == null)
				return;
			string name;
			// A custom name wins when set; otherwise the generated name is shown.
			if (characterData.CustomName.IsNullOrEmpty())
				name = characterData.Character.Name;
			else
				name = characterData.CustomName;

			NameInputField.text = name;
			NameInputFieldExport.text = name;
		}

		private void SetGender(clGender gender)
		{
            // Setting isOn raises onValueChanged when the value changes, which runs
            // OnGenderChangeClick and can queue another render. Any clears both toggles, and a
            // gender matching none of the three leaves them unchanged.
            if (gender == Dictionary.Gender_Obj.Female)
            {
                GenderFemaleToggle.isOn = true;
            }

            if (gender == Dictionary.Gender_Obj.Male)
            {
                GenderMaleToggle.isOn = true;
            }

            if (gender == Dictionary.Gender_Obj.Any)
            {
                GenderMaleToggle.isOn = false;
                GenderFemaleToggle.isOn = false;
            }
        }

        private void OnCreatePortrait(PortraitData data)
        {
            var dpd = new DisciplePortraitData(data);
            // A listed character with this ID gets its face rebuilt from the rendered data.
            var character = Characters.Find(c => c.ID == data.ID);
            if (character != null)
            {
                character.Character.Face = GetCharacterFace(data);
            }
            ShowPortrait(dpd);
        }

        private static clFace GetCharacterFace(PortraitData portraitData)
		{
			clFace face = new clFace();
			// Face part IDs not found in GameData.FaceParts are skipped.
			foreach (var partID in portraitData.FacePartsIDs)
			{
				var part = GameData.FaceParts.Find(f => f.ID == partID);
				if (part != null)
					face.FaceParts.Add(part);
			}

			// Colors are added in the order eyes, hair, skin, each tagged with its color type.
			var eyesColor = portraitData.EyesColor.GetColor();
			eyesColor.ColorType = GameData.ColorTypes_Obj.Eyes;
			face.Colors.Add(eyesColor);

			var hairColor = portraitData.HairColor.GetColor();
			hairColor.ColorType = GameData.ColorTypes_Obj.Hair;
			face.Colors.Add(hairColor);

			var skinColor = portraitData.SkinColor.GetColor();
			skinColor.ColorType = GameData.ColorTypes_Obj.Skin;
			face.Colors.Add(skinColor);

			return face;
		}

		private void ShowPortrait(DisciplePortraitData portraitData)
		{
			// The main and export views receive the same data.
			PortraitView.SetData(portraitData, true);
			PortraitViewExport.SetData(portraitData, true);
		}
	}
}
