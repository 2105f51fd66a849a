/*
 * Opens a form on click: Awake makes Open the button's only listener, and Open creates and shows a
 * form of the prefab's UIForm type through GM.UIManager.
 */
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIOpenFormByPrefabButton : MonoBehaviour
{
	public GameObject FormPrefab;
	
	private Button Button;

	private void Awake()
	{
		Button = GetComponent<Button>();
		Button?.onClick.RemoveAllListeners();
		Button?.onClick.AddListener(Open);
	}
	
	private void Open()
	{
		var form = FormPrefab.GetComponent<UIForm>();
		GM.UIManager.CreateForm(form.GetType()).Show();
	}
}
