/*
 * Plays story lines one at a time from a stack. Adding a story pushes its lines in reverse;
 * PlayNextLine pops the top line, resolves a chooser to its chosen line, expands nested stories
 * onto the stack, plays and skips empty lines, and returns the line shown. A choice line pauses
 * the flow until its choice event fires, when the chosen line is pushed and played. The stack is
 * created by the first AddStory, so PlayLine, CanGoNext and IsStoryComplete need that call first.
 */
using System.Collections.Generic;
using LogicEngine;

namespace VALSAFEN
{
    public class StoryPlayer
    {
        private IStoryLine _currentStory;
        private Stack<BaseStoryLine> _storyStack;
        private BaseStoryLine _currentLine;
        
        public IStoryLine CurrentStory => _currentStory;
        
        public System.Action<BaseStoryLine> LinePlayed;
        
        public static System.Action<BaseStoryLine> ChoiceMade;

        public BaseStoryLine AddStory(IStoryLine story)
        {
            UpdateCurrentStory(story);
            return PlayNextLine();
        }
        
        public BaseStoryLine PlayLine(BaseStoryLine line)
        {
            _storyStack.Push(line);
            return PlayNextLine();
        }

        private void UpdateCurrentStory(IStoryLine story)
        {
            _currentStory = story;
            _storyStack ??= new Stack<BaseStoryLine>();
            
            // Push current story into the stack to be played 
            for (int i = _currentStory.GetLines().Count - 1; i >= 0; i--)
            {
                _storyStack.Push(_currentStory.GetLines()[i]);
            }
        }

        
        public BaseStoryLine PlayNextLine()
        {
            if (!IsStoryComplete() && _storyStack.Count > 0)
            {
                _currentLine = _storyStack.Pop();
                if(_currentLine is LineChooser chooser)
                {
                    _currentLine = chooser.GetLine();
                }
                if (_currentLine is IStoryLine nestedStory)
                {
                    IStoryLine rootStory = _currentStory;
                    BaseStoryLine firstLine = AddStory(nestedStory);
                    // AddStory made the nested story current; this puts the outer story back
                    // unless it was null.
                    _currentStory = rootStory ?? _currentStory;
                    return firstLine;
                }

                if (_currentLine is IChoiceLine choiceLine)
                {
                    choiceLine.ChoiceMade += MakeChoice;
                } 
                
                if (!_currentLine.IsEmpty())
                {
                    LinePlayed?.Invoke(_currentLine);
                    _currentLine.Play();
                }
                else
                {
                    _currentLine.Play();
                    // Empty lines still run Play but are not reported; the recursion goes on to
                    // the next non-empty line, or returns null once the stack is empty.
                    return PlayNextLine();
                }

                return _currentLine;
            }

            return null;
        }

        void MakeChoice(IChoiceLine choiceLine, BaseStoryLine chosenLine)
        {
            // Unsubscribes before anything else so a later choice on the same line is not handled
            // twice.
            choiceLine.ChoiceMade -= MakeChoice;
            ChoiceMade?.Invoke(chosenLine);
            PlayLine(chosenLine);
        }

        public void FinishStory()
        {
            if (_currentStory.ShouldBeDestroyed())
            {
                if (MapUtils.CoordData(SM.Game.PlayerParty.Coord).Location != null)
                {
                    MapUtils.CoordData(SM.Game.PlayerParty.Coord).Location.DestroyLocation();
                }
            }
        }

        public bool CanGoNext()
        {
            return _storyStack.Count != 0 && _currentLine is not IChoiceLine;
        }

        public bool IsStoryComplete()
        {
            return _storyStack.Count == 0 && _currentLine is not IChoiceLine;
        }
    }
}
