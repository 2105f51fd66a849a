/*
 * Scenario step that activates every tutorial canvas controller registered with the tutorial
 * manager, then finishes immediately.
 */
namespace VALSAFEN
{
    class UnlockUIScenario : BaseScenario
    {
        public UnlockUIScenario(string id = null) 
        {
            
        }
        
        public override void Play()
        {
            base.Play();

            GM.TutorialManager.TutorialCanvasControllers.ForEach(controller => controller.SetActive(true));
            
            Finish();
        }
    }
}
