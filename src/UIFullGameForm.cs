/*
 * A form with no behaviour beyond what UIForm provides.
 */
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIFullGameForm : UIForm
{

}
