/*
 * Scenario step that finishes when a form of exactly the given type is hidden, or shown instead
 * when TriggerOnShow is set. A command whose runtime type equals the form type also finishes it.
 */
using LogicEngine;
using VALSAFEN.UI;
namespace VALSAFEN
{
    class TriggerFormScenario: BaseScenario
    {
        public System.Type FormType;
        public bool TriggerOnShow;
        public TriggerFormScenario(System.Type formType, bool triggerOnShow = false)
        {
            FormType = formType;
            TriggerOnShow = triggerOnShow;
        }
        
        public override void OnFormHide(UIForm form)
        {
            base.OnFormHide(form);

            // With TriggerOnShow set, hides are ignored and only a show can finish the step
            // through form events.
            if (TriggerOnShow)
            {
                return;
            }
            
            if (form.GetType() == FormType)
            {
                Finish();
            }
        }
        public override void OnFormShow(UIForm form)
        {
            base.OnFormShow(form);

            // Without TriggerOnShow, shows are ignored and only a hide can finish the step through
            // form events.
            if (!TriggerOnShow)
            {
                return;
            }
            
            if (form.GetType() == FormType)
            {
                Finish();
            }
        }

        public override void OnCommandExecute(ICommand command)
        {
            base.OnCommandExecute(command);
            if (command.GetType() == FormType)
            {
                Finish();
            }
        }
    }
}
