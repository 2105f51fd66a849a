// Stand-in for Amplify Color (colour grading camera effect): the blend setting only; nothing is graded.
using UnityEngine;

public class AmplifyColorBase : MonoBehaviour
{
    [Range(0, 1)] public float BlendAmount;
}

public class AmplifyColorEffect : AmplifyColorBase
{
}
