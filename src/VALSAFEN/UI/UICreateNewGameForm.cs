/*
 * New-game setup form. Init replaces SM.Game with a fresh Game and generates
 * CONST.STARTING_APPRENTICES random characters. The start button hides the form and passes those
 * characters, wrapped in a NewGameData, to GameManager.CreateNewGame.
 */
using System.Collections.Generic;
using LogicEngine;

namespace VALSAFEN.UI
{


    public class UICreateNewGameForm : UIForm
    {
        public UIButton StartCampaignButton;
        public UICharactersGroup CharactersGroup;
        public UITextView StatUpgradesCountText;

        public UITooltipTarget StartCampaignButtonTooltip;


        /// <summary>
        /// Replaced by CreateCharacters. Whatever list it holds when start is clicked becomes the
        /// starting roster.
        /// </summary>
        private List<Character> _generatedCharacters = new List<Character>();


        public override void Init()
        {
            base.Init();

            SM.Game = new LogicEngine.Game();
            CreateCharacters();

            StartCampaignButton.Button.onClick.AddListener(OnStartCampaignClick);
            StartCampaignButton.Button.interactable = CanStartGame();
            // The tooltip shows only while the button is disabled; since CanStartGame returns
            // true, it stays off.
            StartCampaignButtonTooltip.enabled = !CanStartGame();
        }

        private List<Character> GenerateCharacters()
        {
            var characters = new List<Character>();

            for (var i = 0; i < CONST.STARTING_APPRENTICES; i++)
            {
                var character = CharacterGenerator.GenerateCharacter(null);
                characters.Add(character);
            }

            return characters;
        }


        /// <summary>
        /// Public so the roster can be regenerated; each call discards the previous list.
        /// </summary>
        public void CreateCharacters()
        {
            _generatedCharacters = GenerateCharacters();
        }

        private bool CanStartGame()
        {
            return true;
        }

        private void OnStartCampaignClick()
        {
            Hide();

            var newGameData = new NewGameData
            {
                Characters = _generatedCharacters
            };

            GM.GameManager.CreateNewGame(newGameData);
        }
    }
}
