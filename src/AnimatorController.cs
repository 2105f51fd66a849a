/*
 * Sets the trigger parameter named VariableName on the referenced Animator when SetTrigger is
 * called.
 */
using UnityEngine;

public class AnimatorController : MonoBehaviour
{
    [AutoReference] public UnityEngine.Animator        Animator;
    public string VariableName;
    
    public void SetTrigger()
    {
        this.Animator?.SetTrigger(VariableName);
    }
}
