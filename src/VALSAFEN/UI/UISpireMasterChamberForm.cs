/*
 * Form that subscribes to logic commands from Awake until Destroy and calls Refresh on magic score
 * or essence changes. OpenRoomsChamber creates and shows the spire rooms form.
 */
using static VALSAFEN.GM;
using VALSAFEN.UI;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UISpireMasterChamberForm : UIForm
    {
        public override void Awake()
        {
            base.Awake();
            LogicEngine.GameLogic.OnCommandExecute += OnCommandExecute;
        }

        private void Start()
        {
        }

        public override void Destroy()
        {
            // Detaching from the static event before teardown keeps the event's delegate list from
            // holding this form after it is destroyed.
            LogicEngine.GameLogic.OnCommandExecute -= OnCommandExecute;
            base.Destroy();
        }

        private void OnCommandExecute(ICommand command)
        {
            if (command is Cards.ChangeMagicScoreCommand)
            {
                Refresh();
            }

            if (command is Cards.ChangeEssenceCommand)
            {
                Refresh();
            }
        }

        private void Refresh()
        {
        }

        public override void Show(RectTransform parent = null)
        {
            base.Show(parent);
        }

        public void OpenRoomsChamber()
        {
            UIManager.CreateForm<UISpireForm>()?.Show();
        }

    }
}
