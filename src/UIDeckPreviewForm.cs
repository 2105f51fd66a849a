/*
 * Previews the top cards of one mage's deck. The preview is rebuilt whenever that mage's deck is
 * reshuffled or a card is drawn from it. The command handler is subscribed in Awake and removed in
 * Destroy.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIDeckPreviewForm : UIForm
{
    /// <summary>
    /// Upper bound on shown cards: a deck of 10 shows its first 6, and a deck of 4 shows all 4.
    /// </summary>
    public int PreviewCount = 6;
    public UIPlayableCardGroup Cards;
    public List<List<PlayableCard>> _orderedCards = new();
    private Mage _mage;

    public override void Awake()
    {
        base.Awake();

        GameLogic.OnCommandExecute += OnCommandExecute;
    }

    public override void Destroy()
    {
        base.Destroy();
        GameLogic.OnCommandExecute -= OnCommandExecute;
    }

    private void OnCommandExecute(ICommand command)
    {
        // Commands for any other mage are ignored.
        if (command is Cards.ReshuffleDeckCommand reshuffle && reshuffle.Mage == _mage)
        {
            CreateCards();
        }

        if (command is Cards.DrawCardFromDeckCommand draw && draw.Mage == _mage)
        {
            CreateCards();
        }
    }

    public void Show(Mage mage)
    {
        // The form is shown first, then the mage is set, which builds the cards.
        Show((RectTransform)null);
        SetMage(mage);
    }

    public void SetMage(Mage mage)
    {
        _mage = mage;

        CreateCards();

    }


    private void CreateCards()
    {
        var cards = _mage.Deck.ToList();
        if (cards.Count > PreviewCount)
        {
            cards = cards.Take(PreviewCount).ToList();
        }
        Cards?.CreateGroup(cards);
    }
}
