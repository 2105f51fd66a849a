/*
 * Form that plays a story line by line. Show hands the story to a StoryPlayer and sets the title,
 * biome image and object image. Each line the player emits is instantiated from a prefab chosen by
 * the line's class type and appended to a scrolling list. After each line and each Next call, the
 * Next and Finish buttons are toggled from the player's state. Finish ends the story and hides the
 * form.
 */
using DG.Tweening;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIStoryForm : UIForm
{
	public UITextView StoryName;

	public UIImageView BiomeImage;

	public UIImageView ObjectImage;

	public VALSAFEN.PrefabByClassTypeSet LineDataset;

	public Transform LineEntries;

	public ScrollRect ContentScrollbar;

	public float ScrollbarSlideTime = 0.2f;

	public GameObject FinishButton;

	public GameObject NextButton;

    private VALSAFEN.StoryPlayer _storyPlayer;

	public override void Init()
	{
		base.Init();
		_storyPlayer = new VALSAFEN.StoryPlayer();
		_storyPlayer.LinePlayed += LinePlayed;
	}

	public void Show(Story story)
	{
		Show();
		_storyPlayer.AddStory(story);
		StoryName?.SetID(story.Description_TagID);
		// Without a story biome, the biome image uses the biome at the player party's current
		// coordinate, and it is left unchanged if there is no party either.
		if (story.Biome != null)
		{
			BiomeImage?.SetID(story.Biome.ID);
		}
		else if (SM.Game.PlayerParty != null)
		{
			BiomeImage?.SetID(SM.Game.PlayerParty.Coord.CoordData().BiomeType.ID);
		}
		ObjectImage?.SetID(story.ID);
	}

	public override void Hide()
	{
		base.Hide();
	}

    private void LinePlayed(BaseStoryLine line)
    {
        GameObject prefab = LineDataset.GetPrefab(line.GetType());
        // Line types with no registered prefab add nothing to the list but still update the
        // buttons.
        if (prefab != null)
        {
            GameObject lineObject = Instantiate(prefab, LineEntries);
            lineObject.GetComponent<UIBaseDataView>().SetData(line);
            // Scrolls to the bottom (normalized position 0) after a 0.1 second delay so the newly
            // added line comes into view.
            ContentScrollbar.DOVerticalNormalizedPos(0f, ScrollbarSlideTime).SetDelay(0.1f);
        }
        SetButton(NextButton, _storyPlayer.CanGoNext());
        SetButton(FinishButton, _storyPlayer.IsStoryComplete());
    }

	public void SetButton(GameObject button, bool active)
	{
		button.SetActive(active);
	}

	public void Next()
	{
		_storyPlayer.PlayNextLine();
		SetButton(NextButton, _storyPlayer.CanGoNext());
		SetButton(FinishButton, _storyPlayer.IsStoryComplete());
	}

	public void Finish()
	{
		_storyPlayer.FinishStory();
		Hide();
	}

	public override void Destroy()
	{
		base.Destroy();
		_storyPlayer.LinePlayed -= LinePlayed;
	}
}
