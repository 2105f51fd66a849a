/*
 * Empty MonoBehaviour component with no fields or behaviour.
 */
using VALSAFEN.UI;
using UnityEngine;

public class UIAutoStretch : MonoBehaviour
{
}
