/*
 * Shows a moral story and its choices, and turns a click on a choice into a StartMoralStoryCommand
 * for the game logic before the form hides. Choice views come from the preset MoralChoiceViews
 * list and are filled in order. subscribedViews keeps each view subscribed only once across
 * repeated showings.
 */
using LogicEngine;
using VALSAFEN.UI;
using System.Collections.Generic;
using Cards;

namespace VALSAFEN
{
    public class UIMoralStoryForm : UIForm
    {
        [AutoReference] public UIMoralStoryView MoralStoryView;
        public List<UIMoralChoiceView> MoralChoiceViews= new List<UIMoralChoiceView>();
        readonly HashSet<UIMoralChoiceView> subscribedViews = new HashSet<UIMoralChoiceView>();


        public void Show(MoralStory moralStory)
        {
            Show();

            MoralStoryView?.SetData(moralStory);

            var moralChoices = (moralStory.Type as MoralStoryType).MoralChoices;

            for (int i = 0; i < moralChoices.Count; i++)
            {
                var moralChoice = moralChoices[i];
                // MoralChoiceViews must have at least as many entries as the story type has
                // choices, or this indexing throws. Any extra views keep whatever they showed
                // before.
                var choiceView = MoralChoiceViews[i];
                choiceView.SetData(moralChoice);
                // Each lambda keeps its own choiceView, because the variable is declared inside
                // the loop.
                // Views are reused, so each one is subscribed only once.
                if (subscribedViews.Add(choiceView))
                    choiceView.OnClick += () => OnClick(choiceView);
            }
        }

        void OnClick(UIMoralChoiceView view)
        {
            SM.GameLogic.AddCommand(new StartMoralStoryCommand(MoralStoryView.Data, view.Data));
            Hide();
        }
    }
}
