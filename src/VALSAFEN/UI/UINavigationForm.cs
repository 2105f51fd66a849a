/*
 * A UIForm subclass that declares no members of its own.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
    public class UINavigationForm : UIForm
    {
        
    }
}
