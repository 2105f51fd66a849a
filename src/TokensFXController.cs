/*
 * Plays short UI animations for token changes. It listens to GameLogic.OnCommandExecute and, for
 * add or remove token commands, spawns a token view through UIManager. The view is placed at the
 * on-screen view of the command's target and animated with a DOTween sequence that destroys it on
 * completion. GetPosition maps a logic object to a world position by checking its type against
 * enemies, locations, mages, party characters, spell schemes and environmental effects. It returns
 * Vector3.zero when nothing matches.
 */
using System;
using System.Linq;
using Cards;
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class TokensFXController : MonoBehaviour
{
    public GameObject TokenFXPrefab;
    public GameObject SmallTokenFXPrefab;

    void Awake()
    {
        GameLogic.OnCommandExecute += OnCommandExecute;
    }
    
    private void OnDestroy()
    {
        GameLogic.OnCommandExecute -= OnCommandExecute;
    }

    private void OnCommandExecute(LogicEngine.ICommand command)
    {
        // A remove command returns early, so each command plays at most one animation.
        if (command is RemoveTokenCommand removeTokenCommand)
        {
            ShowRemove(removeTokenCommand);
            return;
        }
        
        if (command is AddTokenCommand addTokenCommand)
        {
            ShowAdd(addTokenCommand);
        }
    }

    private void ShowAdd(AddTokenCommand command)
    {
        var token = GM.UIManager.CreateElementFromPrefab(TokenFXPrefab, transform);
        var tokenView = token.GetComponent<UIConditionTokenTypeView>();
        var canvasGroup = token.GetComponent<CanvasGroup>();
        
        tokenView.SetData(command.TokenType);
    
        var sourcePos = GetPosition(command.Source, command.TokenType);
        var targetPos = GetPosition(command.Target, command.TokenType);
        
        token.transform.position = targetPos;

        // Timeline: scales from 1.3 to 1 while fading in over 0.3 s, holds 0.3 s, then fades out
        // over 0.3 s, about 0.9 s in total.
        token.transform.localScale = Vector3.one * 1.3f;
        var seq = DOTween.Sequence ();
        seq.Append (token.transform.DOScale (1, 0.3f));
        seq.Insert (0, canvasGroup.DOFade (1, 0.3f));
        seq.AppendInterval (0.3f);
        seq.Append (canvasGroup.DOFade (0, 0.3f));
        seq.OnComplete (() =>
        {
            tokenView.Destroy ();
        });
    }
    
    private void ShowRemove(RemoveTokenCommand command)
    {
        var token = GM.UIManager.CreateElementFromPrefab(SmallTokenFXPrefab, transform);
        var tokenView = token.GetComponent<UIConditionTokenTypeView>();
        var textView = token.GetComponentInChildren<UIIntValueView>();
        var canvasGroup = token.GetComponent<CanvasGroup>();
        tokenView.SetData(command.TokenType);
    
        // Passes false so the removal starts from the existing token icon rather than from the
        // entity itself.
        var targetPos = GetPosition(command.Target, command.TokenType, false);
        var horizontal=new Vector3(0, 50);
        token.transform.position = targetPos;
        
        var seq = DOTween.Sequence();
        seq.Insert(0, canvasGroup.DOFade (1, 0.3f));
        // From 0.5 s the token rises 50 units while fading out, so the sequence ends at 1.0 s.
        seq.Insert(0.5f, token.transform.DOMove(targetPos + horizontal, 0.5f));
        seq.Insert(0.5f, canvasGroup.DOFade (0, 0.3f));
        
        seq.OnComplete(() =>
        {
            tokenView.Destroy ();
        });
    }
    
    private Vector3 GetPosition(object obj, ConditionTokenType tokenType, bool tokenAdd = true)
    {
        var pos = Vector3.zero;
        
        // The type checks are separate ifs, not else-ifs, so an object matching several types gets
        // the position from the last match.
        if (obj is Enemy enemy)
        {
            var view = BattleController.instance.Enemies.Find(view => view.Data == enemy);
            if (view?.EncounterObject != null)
            {
                // Adds target the entity's own object; removals target the view of that token
                // type, falling back to the token system root.
                if(tokenAdd)
                    pos = view.EncounterObject.transform.position;
                else
                {
                    var tokenView = view.TokenSystemView.TokenGroup.ViewsList.Find(view => view.Data.Type == tokenType);
                    if (tokenView != null)
                        pos = tokenView.transform.position;
                    else
                        pos = view.TokenSystemView.transform.position;
                }
            }
        }
        
        if (obj is LocationEntity location)
        {
            // Locations are also searched in BattleController.Enemies, matched by Data.
            var view = BattleController.instance.Enemies.Find(view => view.Data == location);
            if (view?.EncounterObject != null)
            {
                if(tokenAdd)
                    pos = view.EncounterObject.transform.position;
                else 
                {
                    var tokenView = view.TokenSystemView.TokenGroup.ViewsList.Find(view => view.Data.Type == tokenType);
                    if (tokenView != null)
                        pos = tokenView.transform.position;
                    else
                        pos = view.TokenSystemView.transform.position;
                }
            }
        }

        if (obj is Mage mage)
        {
            var view = BattleController.instance.Mages.Find(view => view.Data == mage);
            if (view?.CharacterView?.PortraitView != null)
            {
                if(tokenAdd)
                    pos = view.CharacterView.PortraitView.transform.position;
                else
                {
                    // Prefers the last icon inside the condition token's group, then the last
                    // element of a progress view, and otherwise uses the token system root.
                    var tokenView = (UIConditionTokenView)view.TokenSystemView.TokenGroup.ViewsList.Find(view => view.Data.Type == tokenType);
                    var tokenProgressView = view.CharacterView.TokenProgressViews.Find(view => view?.Data?.Type == tokenType);
                    
                    if (tokenView != null)
                    {
                        var lastTokenView = tokenView.ConditionTokenTypeGroup.ViewsList.LastOrDefault();

                        if (lastTokenView != null)
                            pos = lastTokenView.transform.position;
                        else
                            pos = tokenView.transform.position;
                    }
                    else if (tokenProgressView != null)
                    {
                        var lastProgressView = tokenProgressView.Elements.LastOrDefault();
                        if (lastProgressView != null)
                            pos = lastProgressView.transform.position;
                        else
                            pos = view.TokenSystemView.transform.position;
                    }
                    else
                    {
                        pos = view.TokenSystemView.transform.position;    
                    }
                }
            }
        }
        
        if (obj is Character c)
        {
            // Party characters are found in the core form's party view; any missing link in that
            // chain leaves the position at zero.
            var view = GM.UIManager.GetForm<UIGameCoreForm>()?.PartyView?.CharactersGroup?.ViewsList?.Find(view => view.Data == obj) as UICharacterView;
            
            if (view?.PortraitView != null)
            {
                pos = view.PortraitView.transform.position;
            }
        }
        
        if (obj is SpellScheme spellScheme)
        {
            var view = BattleController.instance.Mages.Find(view => view.SpellSchemeView.Data == spellScheme)?.SpellSchemeView;
            if (view != null)
            {
                pos = view.transform.position;
            }
        }

        if (obj is EncounterModifier encounterModifier)
        {
            // The property pattern skips effects whose type has no Modifiers list before testing
            // containment.
            var view = BattleController.instance.EnviromentalEffectGroup?.ViewsList?.Find(
                view => view.Data?.Type is EnviromentalConditionType { Modifiers: { } } enviromentalConditionType && enviromentalConditionType.Modifiers.Contains(encounterModifier));

            if (view != null)
            {
                pos = view.transform.position;
            }
        }
        
        return pos;
    }
}
