/*
 * An empty abstract base for UI elements that adds nothing to UIBaseElement.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

public abstract class UIGroupController : UIBaseElement
{

}
