/*
 * An undoable command that turns hotkeys on or off.
 */
namespace VALSAFEN
{
    public class SetHotkeysActive : Command
    {
        public bool Active;

        public SetHotkeysActive(bool val) : base()
        {
            Active = val;
        }

        public override void Execute()
        {
            GM.HotkeyManager.Active = Active;
        }

        /// <summary>
        /// Undo sets the opposite of Active. It does not restore whatever value the hotkey manager
        /// had before Execute ran.
        /// </summary>
        public override void UnExecute()
        {
            GM.HotkeyManager.Active = !Active;
        }

        public override string ToString()
        {
            return "SetHotkeysActive - " + Active;
        }
    }
}
