/*
 * Moves text between a TextMeshPro label and the system clipboard, which the static Clipboard
 * property reads and writes through GUIUtility.systemCopyBuffer.
 */
using TMPro;
using UnityEngine;

public class CopyPasteController : MonoBehaviour
{
    public TextMeshProUGUI Text;

    public static string Clipboard
    {
        get
        {
            return GUIUtility.systemCopyBuffer;
        }
        set
        {
            GUIUtility.systemCopyBuffer = value;
        }
    }

    public void Copy()
    {
        Clipboard = Text.text;
    }

    public void Paste()
    {
        Text.text = Clipboard;
    }
}
