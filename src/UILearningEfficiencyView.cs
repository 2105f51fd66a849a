using UnityEngine;

/// <summary>
/// Component with empty Start and Update.
/// </summary>
public class UILearningEfficiencyView : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
