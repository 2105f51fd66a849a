/*
 * Base for tutorial scenarios arranged as a tree: Play logs the scenario and plays each child
 * added with AddScenario. The command, form and state hooks do nothing by default, and
 * CanExecuteCommand allows every command unless overridden. Finish reports to the current tutorial
 * at most once until Reset clears the flag.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public abstract class BaseScenario
    {
        private bool _isFinished = false;
        public List<BaseScenario> Scenarios = new List<BaseScenario>();

        public virtual void Play()
        {
            Debug.Log("Tutorial scenario: " + this);
            Scenarios.ForEach(scenario => scenario.Play());
        }

        public virtual void OnCommandExecute(ICommand command)
        {
            
        }

        public virtual void OnFormShow(UIForm form)
        {
            
        }

        public virtual void OnFormHide(UIForm form)
        {
            
        }

        public virtual bool CanExecuteCommand(ICommand command)
        {
            return true;
        }

        public virtual void Finish()
        {
            if (_isFinished)
            {
                return;
            }
            
            _isFinished = true;
            GM.TutorialManager.Tutorial?.OnFinish(this);
        }

        public void AddScenario(BaseScenario scenario)
        {
            Scenarios.Add(scenario);
        }

        public void Reset()
        {
            _isFinished = false;
        }

        public virtual void OnStateExecute(State state)
        {
            
        }
    }
}
