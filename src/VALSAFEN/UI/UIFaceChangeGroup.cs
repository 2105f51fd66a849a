using LogicEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// The marks (scars, tattoos and the like) on a character's face.
    /// </summary>
    public class UIFaceChangeGroup : UIBaseGroupView<FaceChange>
    {
    }
}
