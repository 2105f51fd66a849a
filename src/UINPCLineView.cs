/*
 * Binds an NPC line: InitData passes the line's NPC to the originator view and the line's ID to
 * the speech text.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;


    public class UINPCLineView : UIBaseDataView<NPCLine>
    {
        [AutoReference]
        public UIQuestOriginatorView NPCView;

        [AutoReference]
        public UITextView Speech;

        public override void SetData(object data)
        {
            // Any data that is not an NPCLine, null included, hides the view instead of binding
            // it.
            if (data is NPCLine npcLine)
            {
                SetData(npcLine);
            }
            else
                Hide();
        }

        public override void InitData()
        {
            base.InitData();
            NPCView.SetData(Data.NPC);
            Speech.SetID(Data.GetLineID());
        }
    }
