/*
 * Remembers the mage last set on MageView. On request it creates a deck preview form at the Anchor
 * position showing that mage. HideDeckPreview hides only the most recently created form, if there
 * is one.
 */
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class DeckPreviewController : UIBaseElement
{
	public GameObject Anchor;
	public UIMageView MageView;
	private Mage _mage;
	private UIDeckPreviewForm _deckPreviewForm;

	public override void Init()
	{
		base.Init();
		// Mages set before Init runs are not captured.
		MageView.OnSet += OnSet;
	}

	public void ShowDeckPreview()
	{
		_deckPreviewForm = GM.UIManager.CreateForm<UIDeckPreviewForm>();
		_deckPreviewForm.transform.position = Anchor.transform.position;
		_deckPreviewForm.Show(_mage);
	}

	public void HideDeckPreview()
	{
		_deckPreviewForm?.Hide();
	}
	
	private void OnSet(UIBaseDataView<Mage> dataView)
	{
		_mage = dataView.Data;
	}

	public override void Destroy()
	{
		base.Destroy();
		if (MageView != null)
		{
			MageView.OnSet -= OnSet;
		}
	}
}
