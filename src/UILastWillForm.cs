/*
 * A form type that adds no members of its own to UIForm.
 */
using LogicEngine;
using Sirenix.OdinInspector;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UILastWillForm : UIForm
{
}
