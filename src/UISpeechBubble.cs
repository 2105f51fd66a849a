using DeInspektor.Attributes;
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Show the active speech with fade In - Delay - fade out.Then Destroy
/// </summary>
public class UISpeechBubble : UIBaseElement
{
    /// <summary>
    /// Delay until fade out
    /// </summary>
    public float Delay = 3f;

    public UICharacterLineView CharacterLineView;
    public UISpeechLineView SpeechLineView;

    /// <summary>
    /// Kept for positioning; only the fields for the chosen overload are set.
    /// </summary>
    private Character _character;
    private SpeechLine _speechLine;
    private CharacterLine _characterLine;

    public void Show(CharacterLine characterLine)
    {
        _characterLine = characterLine;
        _character = _characterLine?.GetCharacter();

        // A line without a resolvable character destroys the bubble at once instead of showing it.
        if (_character == null || characterLine == null)
        {
            Destroy();
            return;
        }

        CharacterLineView?.SetData(_characterLine);

        // Requires a CanvasGroup on the same object; alpha starts at 0 so the fade-in is the first
        // thing seen.
        var canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;

        var pos = GetPosition(_character);

        transform.position = pos;

        var seq = DOTween.Sequence();
        seq.Insert(0, canvasGroup.DOFade(1, .3f));
        seq.Insert(0, transform.DOPunchScale(Vector3.one * .05f, .3f, 1).SetEase(Ease.InOutSine));
        // Inserted at an absolute time, so the fade-out starts Delay seconds after the start, not
        // after the fade-in.
        seq.Insert(Delay, canvasGroup.DOFade(0, .3f));
        seq.OnComplete(Destroy);
    }

    public void Show(Character character, SpeechLine speechLine)
    {
        if (character == null || speechLine == null)
        {
            Destroy();
            return;
        }

        _character = character;
        _speechLine = speechLine;

        SpeechLineView?.SetData(_speechLine);

        var canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;

        var pos = GetPosition(_character);

        transform.position = pos;

        var seq = DOTween.Sequence();
        seq.Insert(0, canvasGroup.DOFade(1, .3f));
        seq.Insert(0, transform.DOPunchScale(Vector3.one * .05f, .3f, 1).SetEase(Ease.InOutSine));
        seq.Insert(Delay, canvasGroup.DOFade(0, .3f));
        seq.OnComplete(Destroy);
    }

    /// <summary>
    /// Prefers the pointmen group's portrait, then the party group's portrait. When the character
    /// is in neither, it falls back to Vector3.zero.
    /// </summary>
    Vector3 GetPosition(Character character)
    {
        var result = Vector3.zero;

        var form = GM.UIManager.GetForm<UIGameCoreForm>();
        var partyUI = form?.PartyView?.GetComponent<UIPointMenController>();

        var characterViewInPointMen = partyUI?.PointmenCharactersGroup?.ViewsList?.Find(view => view.Data == character);

        var pointMenPortraitView = (characterViewInPointMen as UICharacterView);

        var characterViewInParty = form?.PartyView?.CharactersGroup?.ViewsList?.Find(view => view.Data == character);

        var partyPortraitView = (characterViewInParty as UICharacterView);

        if (pointMenPortraitView != null)
        {
            result = pointMenPortraitView.PortraitView.transform.position;
        }
        else if (partyPortraitView?.PortraitView != null)
        {
            result = partyPortraitView.PortraitView.transform.position;
        }

        return result;
    }

    /// <summary>
    /// Picks one line at random from the list; a null or empty list destroys the bubble.
    /// </summary>
    public void Show(Character character, List<SpeechLine> speechLines)
    {
        if (speechLines.IsNullOrEmpty())
        {
            Destroy();
            return;
        }

        var speechLine = speechLines.PickRandom();

        Show(character, speechLine);
    }
}
