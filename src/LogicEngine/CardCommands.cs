/*
 * Defines game-logic commands, each with Execute and CanExecute, plus a player-aware base whose
 * player comes from SM.GameLogic. The concrete commands start interest points, moral stories,
 * scripts and stories. Running one either hands more commands to SM.GameLogic through AddCommand
 * or AddCommands, or asks the UI manager for a queued form. Every concrete command here returns
 * true from CanExecute.
 */
using System;
using VALSAFEN.UI;
using Cards;

namespace LogicEngine
{
    public abstract class ICommand
    {
        public ICommand Parent;

        public abstract void Execute();
        public abstract bool CanExecute();
    }

    public abstract class IPlayerCommand : ICommand
    {
        /// <summary>
        /// Subclasses can override this to act for a player other than the one held by
        /// SM.GameLogic.
        /// </summary>
        public virtual LogicEngine.Player GetPlayer()
        {
            return SM.GameLogic.Player;
        }
    }   

    public class StartInterestPointCommand : ICommand
    {
        public InterestPoint InterestPoint;

        public StartInterestPointCommand(InterestPoint data)
        {
            InterestPoint = data;
            
        }
        public override void Execute()
        {
            // A point that is not interactive, or whose Type is not an InterestPointType, adds no
            // commands.
            if (InterestPoint.IsInteractive())
            {
                if (InterestPoint.Type is InterestPointType pointType)
                {
                    foreach(Ability ability in pointType.Abilities)
                    {
                        // Commands are handed to the game logic rather than run here; the point
                        // fills two argument slots and null the other two.
                        SM.GameLogic.AddCommands(ability.GetCommands(InterestPoint, null, InterestPoint, null));
                    }                        
                }                
            }
        }            
        public override bool CanExecute()
        {
            return true;
        }
    }

    public class StartMoralStoryCommand : ICommand
    {
        public MoralChoice Choice;
        public MoralStory MoralStory;

        public StartMoralStoryCommand(MoralStory moralStory, MoralChoice choice)
        {
            MoralStory = moralStory;
            Choice = choice;
        }
        public override void Execute()
        {
            // The choice is stored before the result command is added, so that command receives a
            // story that already carries MadeChoice.
            MoralStory.MadeChoice = Choice;
            SM.GameLogic.AddCommand(new MoralStoryResultCommand(MoralStory));
        }
        public override bool CanExecute()
        {
            return true;
        }
    }
    public class StartScriptCommand : ICommand
    {
        public Script Script;

        public StartScriptCommand(Script script)
        {
            Script = script;
        }
        public override void Execute()
        {
        }
        public override bool CanExecute()
        {
            return true;
        }
    }
    public class StartStoryCommand : ICommand
    {
        public Story Story;

        public StartStoryCommand(Story story)
        {
            Story = story;
        }
        public override void Execute()
        {
            // The story is shown inside the callback, so it appears whenever the UI manager
            // invokes it with the created form.
            VALSAFEN.GM.UIManager.CreateQueuedForm<UIStoryForm>(form => { (form as UIStoryForm).Show(Story); });
        }
        public override bool CanExecute()
        {
            return true;
        }
    }
}
