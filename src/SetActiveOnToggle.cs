/*
 * Mirrors a toggle's value onto two object lists. Turning it on activates ShowObjects and
 * deactivates HideObjects, and turning it off does the reverse. Nothing is applied until the
 * toggle first changes value.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

using ExtensionsToggle = UnityEngine.UI.ExtensionsToggle;

public class SetActiveOnToggle : MonoBehaviour
{
    public ExtensionsToggle Toggle;

    [FormerlySerializedAs("SyncObjects")]
    public List<GameObject> ShowObjects = new List<GameObject>();
    public List<GameObject> HideObjects = new List<GameObject>();

    void Awake()
    {
        Toggle?.onValueChanged.AddListener(OnEnableCallback);
    }

    void OnEnableCallback(bool value)
    {
        foreach (GameObject obj in ShowObjects)
        {
            obj.SetActive(value);
        }

        foreach (GameObject obj in HideObjects)
        {
            obj.SetActive(!value);
        }
    }
}
