/*
 * Reads the text of three input fields and posts it as a form submission in a coroutine, logging
 * either the network error or a completion message.
 */
using VALSAFEN;

using System.Collections;
using System.Collections.Generic;

using TMPro;

using UnityEngine;
using UnityEngine.Networking;

public class SendToGoogleForm : MonoBehaviour
{
    [SerializeField]
    string BASE_URL = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";
    public TMP_InputField Entry1_InputField, Entry2_InputField, Entry3_InputField;

    string entry1, entry2, entry3;


    IEnumerator Post(string entry1, string entry2, string entry3)
    {
        // An unassigned input field gives null text, which is replaced with an empty string so
        // every field is still sent.
        entry1 ??= "";
        entry2 ??= "";
        entry3 ??= "";

        WWWForm form = new WWWForm();
        // The first answer is always sent with the prefix "RELEASE: ".
        form.AddField("entry.1376703523", "RELEASE: " + entry1);
        form.AddField("entry.223810218", entry2);
        form.AddField("entry.106646257", entry3);

        UnityWebRequest www = UnityWebRequest.Post(BASE_URL, form);
        yield return www.SendWebRequest();

        if (www.isNetworkError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Form upload complete!");
        }
    }

    public void Send()
    {
        entry1 = Entry1_InputField?.text;
        entry2 = Entry2_InputField?.text;
        entry3 = Entry3_InputField?.text;
        // The values are read from the fields at call time and passed in, so later edits don't
        // change a submission already in flight.
        StartCoroutine(Post(entry1, entry2, entry3));
    }
}
