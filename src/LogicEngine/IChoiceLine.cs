/*
 * Declares MakeChoice plus a ChoiceMade callback taking IChoiceLine and BaseStoryLine.
 */
namespace LogicEngine
{ 
    using System;
    
    public interface IChoiceLine
    {
        Action<IChoiceLine, BaseStoryLine> ChoiceMade{get;set;}
        
        void MakeChoice(StoryChoice choice);
    }
}
