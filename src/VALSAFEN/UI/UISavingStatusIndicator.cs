/*
 * Indicator that is visible only while a game save is in progress.
 */
namespace VALSAFEN.UI {
	public class UISavingStatusIndicator : UIBaseElement
	{
		public override void Init()
		{
			base.Init();

			GM.EventManager.OnGameSaveStart		+= OnGameSaveStart		;
			GM.EventManager.OnGameSaveComplete	+= OnGameSaveComplete	;

			// Starts hidden, so it appears only after a save-start event.
			Hide();
		}

		public override void Destroy()
		{
			base.Destroy();

			// Unsubscribing keeps later save events from reaching a destroyed element.
			GM.EventManager.OnGameSaveStart		-= OnGameSaveStart		;
			GM.EventManager.OnGameSaveComplete	-= OnGameSaveComplete	;
		}

		void OnGameSaveStart()
		{
			Show();
		}

		void OnGameSaveComplete()
		{
			Hide();
		}
	}
}
