/*
 * Shifts a stat holder's Mood stat by a signed delta, with the cause kept in Source. CanExecute
 * rejects a null holder and a zero delta.
 */
namespace LogicEngine
{
    public class ChangeMoodCommand : ICommand
    {
        public IHasStats Character;
        public int Value;
        public object Source;

        public override string ToString()
        {
            return $"COMMAND: Change mood by {Value} on a {Character}, because of {Source}";
        }

        public ChangeMoodCommand(IHasStats character, int value, object source)
        {
            Character = character;
            Value = value;
            Source = source;
        }

        public override void Execute()
        {
            // Read-modify-write with no clamping in this method: mood 5 and Value -2 store 3, mood
            // 5 and Value 4 store 9.
            Character.SetStatValue(GameData.Stats_Obj.Mood, Character.GetStatValue(GameData.Stats_Obj.Mood) + Value);
        }

        public override bool CanExecute()
        {
            return Character != null && Value != 0;
        }
    }
}
