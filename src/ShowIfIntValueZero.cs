using UnityEngine;

public class ShowIfIntValueZero : MonoBehaviour
{
    public UIIntValueView intview;

    public GameObject whattoshow;

    // Update is called once per frame
    void Update()
    {
        // A missing view counts as 1, so the object stays hidden.
        whattoshow?.SetActive((intview?.Data ?? 1)==0);
    }
}
