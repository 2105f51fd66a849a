/*
 * Pause menu whose buttons hide the form and open another form or act on the game. Init rewires
 * every button and sets whether saving is allowed. Save and Exit starts a save, subscribes to the
 * save manager's saving status, and goes to the main menu once that status turns false.
 */
using System;
using DG.Tweening;
using LogicEngine;
using UniRx;

namespace VALSAFEN.UI
{
    public class UIPauseForm : UIForm
    {
        public UIButton ContinueButton;
        public UIButton EncyclopediaButton;
        public UIButton SaveButton;
        public UIButton LoadButton;
        public UIButton SettingButton;
        public UIButton ExitButton;
        public UIButton SaveAndExitButton;
        
        public override void Init()
        {
            base.Init();
            
            // Listeners are cleared before adding, so calling Init again leaves one handler per
            // button.
            ContinueButton.onClick.RemoveAllListeners();
            EncyclopediaButton.onClick.RemoveAllListeners();
            SaveButton.onClick.RemoveAllListeners();
            LoadButton.onClick.RemoveAllListeners();
            SettingButton.onClick.RemoveAllListeners();
            ExitButton.onClick.RemoveAllListeners();
            SaveAndExitButton.onClick.RemoveAllListeners();

            ContinueButton.onClick.AddListener(OnContinueClick);
            EncyclopediaButton.onClick.AddListener(OnEncyclopediaClick);
            SaveButton.onClick.AddListener(OnSaveClick);
            LoadButton.onClick.AddListener(OnLoadClick);
            SettingButton.onClick.AddListener(OnSettingsClick);
            ExitButton.onClick.AddListener(OnExitClick);
            SaveAndExitButton.onClick.AddListener(OnSaveAndExitClick);

            // Availability is fixed when Init runs, so OnSaveClick checks CanSave again at click
            // time.
            SaveButton.SetAvailable(SaveLoadManager.CanSave());
            SaveAndExitButton.SetAvailable(SaveLoadManager.CanSave());
        }

        private void OnSaveAndExitClick()
        {
            // The save name is the current local time in a month_day_year hour_minute pattern with
            // underscores.
            GM.SaveLoadManager.Save(DateTime.Now.ToString("MM_dd_yyyy HH_mm"));
            
            IDisposable disposable = null;
            // The subscription stays alive until the saving status turns false. It then exits to
            // the main menu and disposes itself, so the exit runs once.
            disposable = GM.SaveLoadManager.SavingStatusReactive.Subscribe(b =>
            {
                if (!b)
                {
                    OnExitClick();
                    disposable.Dispose();
                }
            });
        }

        private void OnEncyclopediaClick()
        {
            GM.UIManager.CreateForm<UIDiscoveryForm>().ShowContent();
            Hide();
        }

        private void OnExitClick()
        {
            GM.GameManager.ShowMainMenu();
            Hide();
        }

        private void OnSettingsClick()
        {
            // The pause form hides before the next form is created.
            Hide();
            GM.UIManager.CreateForm<UISettingsForm>().Show();
        }

        private void OnLoadClick()
        {
            Hide();
            GM.UIManager.CreateForm<UISaveLoadForm>().ShowLoad();
        }

        private void OnSaveClick()
        {
            if(SaveLoadManager.CanSave())
            {
                Hide();
                GM.UIManager.CreateForm<UISaveLoadForm>().ShowSave();
            }
        }

        private void OnContinueClick()
        {
            Hide();
        }
        
        public void SubmitBugClick()
        {
            Hide();
            GM.UIManager.CreateForm<UIBugReportForm>()?.Show();
        }
    } 
}
