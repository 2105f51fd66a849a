/*
 * Main menu form that wires each menu button to its action once, on first Init. New Game may go
 * through a tutorial prompt before the difficulty settings. The difficulty form's callback then
 * opens the character mulligan form with the same NewGameData.
 */
using LogicEngine;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
	public class UIMainMenuForm : UIForm
	{
		public Button TutorialButton;
		public Button NewGameButton;
		public UIButton ContinueButton;
		public Button SaveLoadButton;
		public Button SettingsButton;
		public Button WikiButton;
		public Button ExitButton;
		public Button PlayerProfileButton;

		public override void Init()
		{
			// The isInit guard stops a repeated Init from adding a second listener to every
			// button.
			if (isInit)
				return;
				
			base.Init();

			TutorialButton?.onClick.AddListener(OnTutorialClick);
			NewGameButton?.onClick.AddListener(OnNewGameClick);
			ContinueButton?.onClick.AddListener(OnContinueClick);
			// Continue can be used only when the save manager reports a latest save.
			ContinueButton?.SetAvailable(GM.SaveLoadManager.GetLatestSave()!=null);
			SaveLoadButton?.onClick.AddListener(OnLoadClick);
			SettingsButton?.onClick.AddListener(OnSettingsClick);
			ExitButton?.onClick.AddListener(OnExitClick);
			WikiButton?.onClick.AddListener(OnWikiClick);
			PlayerProfileButton?.onClick.AddListener(OnProfileClick);
		}

		private void OnProfileClick()
		{
		}

		private void OnWikiClick()
		{
			GM.UIManager.CreateForm<UIDiscoveryForm>().ShowContent();
		}

		
		private void OnExitClick()
		{
			Application.Quit();
		}

		private void OnSettingsClick()
		{
			GM.UIManager.CreateForm<UISettingsForm>().Show();
		}

		private void OnLoadClick()
		{
			GM.UIManager.CreateForm<UISaveLoadForm>().ShowLoad();
		}

		private void OnContinueClick()
		{
			GM.SaveLoadManager.LoadLastSave();
		}
		
		public void OnTutorialClick()
		{
			GM.TutorialManager.LoadTutorialMap();
		}
		
		private void OnNewGameClick()
		{
			NewGameData newGameData = new NewGameData();
			// While this user flag is unset, the player is first asked about the tutorial. OK
			// loads the tutorial map, and Cancel falls through to the normal difficulty flow.
			if (!GM.UserConfigManager.GetFlag("DO_NOT_ASK_TUTORIAL_START"))
			{
				GM.UIManager.CreateForm<UITutorialSelectForm>().Show(new ModalDialogData
				{
					OnOK = () =>
					{
						GM.TutorialManager.LoadTutorialMap();
					},
					OnCancel = () =>
					{
						ShowDifficultySettings(newGameData);
					}
				});
				// Returning here keeps the difficulty form closed until the tutorial dialog's
				// Cancel opens it.
				return;
			}
			
			ShowDifficultySettings(newGameData);
		}

		private static void ShowDifficultySettings(NewGameData newGameData)
		{
			GM.UIManager.CreateForm<UIDifficultySettingsForm>().Show(newGameData, (data) =>
			{
				// Games started through this path are marked as non-tutorial before the mulligan
				// step.
				data.Tutorial = false;
				GM.UIManager.CreateForm<UICharacterMulliganForm>()?.Show(data);
			});
		}
	}
}
