/*
 * Quits the application when the Button component on the same GameObject is clicked; the click
 * listener is attached once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ApplicationQuitButton : MonoBehaviour
{
    private Button Button;
   
    void Awake()
    {
        Button = GetComponent<Button>();

        Button.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        Application.Quit();
    }
}
