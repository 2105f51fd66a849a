/*
 * Shows a list of save files where the player can save, overwrite, load or delete saves, for both
 * game saves and map editor saves. The public Show methods set the form state first and then call
 * Show. CreateSaves and IsEditor read that state to pick which save list to fetch and which
 * manager saves through. Picking an item in the list, or selecting the name field, changes the
 * current selection. UpdateActionState reads that selection to set the action button's text and
 * visibility. Hotkeys are turned off while the form is open and turned back on in Hide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using ValsaFen.Map.Editor;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
    public class UISaveLoadForm : UIForm
    {
        public enum SaveLoadState
        {
            Save, Load,
            
            Editor_Save,
            Editor_Load
        }
        
        // ---------- UI Controls
        public UITextView       HeaderText;
        public GameObject       SaveNamePanel;
        public TMP_InputField   SaveNameInputField; // Where the new save is named
        public UnityEngine.UI.Button OpenFolderButton;
        public UnityEngine.UI.Button ActionButton;  // Save, Load or Play
        public UITextView       ActionButtonText;

        public UISavesGroup SavesGroup;
        public UISavesGroup EditorSavesGroup;

        // ---------- Variables
        private SaveLoadState   _formState;
        private List<SaveData>  _saveDatas = new();
        
        private SaveData             _selectedSaveData;
        private MapEditorData        _selectedEditorSaveData;
        
        /// <summary>
        /// Live text of the name field, read when the action button is clicked rather than cached.
        /// </summary>
        private string  InputValue => SaveNameInputField.text;

        public override void Show(RectTransform parent = null)
        {
            // Every public Show entry point sets _formState before reaching here, so the
            // CreateSaves call below already picks the editor or game list.
            base.Show(parent);
            
            // Create saves and init UI stuff
            CreateSaves();
            
            // Init button action and save/load text
            ActionButton.onClick.RemoveAllListeners();
            ActionButton.onClick.AddListener(OnActionButtonClick);
            
            // Folder open
            OpenFolderButton.onClick.RemoveAllListeners();
            OpenFolderButton.onClick.AddListener(OnOpenFolderClick);
            
            // Save input name selected
            SaveNameInputField.onSelect.AddListener(OnInputSelect);
            SaveNameInputField.onValidateInput = OnValidateInput;

            GM.CommandManager.Execute(new SetHotkeysActive(false));
        }

        private void OnOpenFolderClick()
        {
            GM.SaveLoadManager.OpenSaveFolder();
        }

        /// <summary>
        /// TMP_InputField drops a typed character when this returns '\0', so characters not allowed
        /// in file names can never enter the save name.
        /// </summary>
        char OnValidateInput(string text, int charindex, char addedchar) 
        {
            if (Path.GetInvalidFileNameChars().Contains(addedchar))
                return '\0';
            
            return addedchar;
        }

        public override void Hide()
        {
            base.Hide();
            GM.CommandManager.Execute(new SetHotkeysActive(true));
        }

        /// <summary>
        /// Selecting the name field drops any list selection, so in Save state the button switches
        /// from Override back to Save.
        /// </summary>
        void OnInputSelect(string val)
        {
            _selectedSaveData = null;
            UpdateActionState();
        }

        void OnActionButtonClick()
        {
            switch (_formState)
            {
                case SaveLoadState.Save:        TrySave(); break;
                case SaveLoadState.Load:        TryLoad(); break;
                
                case SaveLoadState.Editor_Save: TrySave(); break;
                case SaveLoadState.Editor_Load: TryLoad(); break;
            }           
        }

        void TryLoad()
        {
            LoadFile(_selectedSaveData);
        }

        /// <summary>
        /// A typed name that matches an existing save wins over the list selection. For example,
        /// typing "A" while save "B" is selected asks to overwrite "A".
        /// </summary>
        void TrySave()
        {
            SaveData saveData = _saveDatas.Find(data => data.Name == InputValue);

            if (saveData != null)
            {
                OverrideSaveFile(saveData);
                return;
            }

            if (_selectedSaveData != null)
            {
                OverrideSaveFile(_selectedSaveData);
                return;
            }

            SaveNewFile();
        }

        /// <summary>
        /// An empty name does nothing and leaves the form open.
        /// </summary>
        void SaveNewFile()
        {
            string name = InputValue;
            
            if (!string.IsNullOrEmpty(name))
            {
                Save(name);
                Hide();
            }
        }

        void Save(string s)
        {
            if (s.IsNullOrEmpty()) return;
            
            if (IsEditor)
            {
                GM.MapEditorManager.SaveMap(s);
            }
            else
            {
                GM.SaveLoadManager.Save(s);
            }
        }

        /// <summary>
        /// This rebuilds the list from the manager on each call. It also runs after a delete so the
        /// removed entry disappears.
        /// </summary>
        void CreateSaves()
        {
            SavesGroup.OnSelectItem = OnSelectItem;
            SavesGroup.OnRemoveItem = OnRemoveItem;

            if (IsEditor)
            {
                _saveDatas = GM.SaveLoadManager.GetAllEditorSaveDatas();
            }
            else
            {
                _saveDatas = GM.SaveLoadManager.GetAllSaveDatas();
            }
            
            SavesGroup.CreateGroup(_saveDatas);
        }

        /// <summary>
        /// Only the two Editor_ states count as editor mode. Anything else gives false.
        /// </summary>
        bool IsEditor
        {
            get
            {
                bool res = false;
                switch (_formState)
                {
                    case SaveLoadState.Save:        res = false; break;
                    case SaveLoadState.Load:        res = false; break;
                    
                    case SaveLoadState.Editor_Save: res = true; break;
                    case SaveLoadState.Editor_Load: res = true; break;
                }

                return res;
            }
        }

        void OnRemoveItem(SaveData saveData)
        {
            var modalDialog = GM.UIManager.CreateForm<UIModalDialogForm>();
            modalDialog.Show(new ModalDialogData
            {
                TitleTagID = 2755674277080476525, // "Are you sure"
                DescriptionTagID = 7204970706390887206, // "Non savable"

                OnOK = () =>
                {
                    GM.SaveLoadManager.DeleteSave(saveData);
                    CreateSaves();
                    // The selection is cleared only if the deleted save is the selected one,
                    // matched by path, so the button state does not point at a removed file.
                    if (_selectedSaveData?.Path == saveData.Path)
                        _selectedSaveData = null;
                    UpdateActionState();
                },
                OnCancel = modalDialog.Hide
            });
        }

        void OnSelectItem(SaveData saveData)
        {
            _selectedSaveData = saveData;
            UpdateActionState();
        }

        /// <summary>
        /// Only the Save and Load states change the button. In editor states its text and
        /// visibility stay as they were.
        /// </summary>
        void UpdateActionState()
        {
            switch (_formState)
            {
                case SaveLoadState.Save:
                {
                    ActionButtonText.SetID(_selectedSaveData != null
                        ? 1925259851313980509 // Override
                        : 6972415242742707254); //Save
                    break;
                }
                
                case SaveLoadState.Load:
                {
                    ActionButtonText.SetID(6431983287557829341); // Load
                    ActionButton.gameObject.SetActive(_selectedSaveData != null);
                    break;
                }
            }           
        }
        
        void LoadFile(SaveData saveData)
        {
            // Only game saves are loaded through the save manager here. In editor states this call
            // only closes the form.
            if (!IsEditor)
                GM.SaveLoadManager.Load(saveData);
            
            Hide();
        }

        void OverrideSaveFile(SaveData saveData)
        {
            var modalDialog = GM.UIManager.CreateForm<UIModalDialogForm>();
            modalDialog.Show(new ModalDialogData
            {
                TitleTagID = 2755674277080476525, // "Are you sure"
                OnOK = () =>
                {
                    // The form closes before saving. The save reuses the existing entry's name, so
                    // it goes to that save rather than a new one.
                    Hide();
                    Save(saveData.Name);
                },
                OnCancel = modalDialog.Hide
            });
        }

        #region API
       
        
        /// <summary>
        /// The action button starts hidden, and UpdateActionState shows it only if a save is
        /// already selected.
        /// </summary>
        public void ShowLoad()
        {
            _formState = SaveLoadState.Load;
            Show();

            // Uses the same text tag as the Load button.
            HeaderText.SetID(6431983287557829341);
            SaveNamePanel.gameObject.SetActive(false);
            ActionButton.gameObject.SetActive(false);
            
            UpdateActionState();
        }

        public void ShowSave()
        {
            _formState = SaveLoadState.Save;
            Show();

            HeaderText.SetID(6972415242742707254);
            SaveNamePanel.gameObject.SetActive(true);
            
            UpdateActionState();
        }

        /// <summary>
        /// Used for the editor states, where UpdateActionState leaves the header, name panel and
        /// button as they are.
        /// </summary>
        public void Show(SaveLoadState state)
        {
            _formState = state;
            Show();

            UpdateActionState();
        }
        
        #endregion
    }
}
