/*
 * Mirrors a mage's spell state onto an animated pair of hands. A Mecanim Animator holds the bool
 * parameters, and every frame Update copies its playing clip's name onto a Spine SkeletonGraphic
 * and switches the ready and cast effects. MageView.OnDataSet binds a Mage. Its spell scheme and
 * that scheme's IsComplete flag feed HasSpell and IsComplete through UniRx subscriptions kept in
 * one CompositeDisposable. Logic command messages drive IsCasting: a matching PlaySpellCommand
 * turns it on and spawns a spell effect, and it turns off once every sub-command of that cast has
 * been seen. OnDestroy removes all subscriptions.
 */
using Cards;
using VALSAFEN;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Spine.Unity;

public class SpellHandsController : MonoBehaviour
{
    [AutoReference] public Animator Animator;
    public UIMageView MageView;
    [AutoReference] public SkeletonGraphic SkeletonGraphic;

    public ParticleSystem PassiveFX;
    public ParticleSystem ActiveFX;

    public GameObject FX_Anchor;
    [FormerlySerializedAs("SpellFXDAtaSet")]
    public PrefabsDataSet SpellFXDataSet;

    public string ActiveFXStateName = "Ready to cast";
    public string CastActiveFXStateName = "Cast active";

    /// <summary>
    /// Parameter IDs are hashed once so the SetBool calls avoid string lookups.
    /// </summary>
    static readonly int IsComplete = Animator.StringToHash ("IsComplete");
    static readonly int IsCasting = Animator.StringToHash ("IsCasting");
    static readonly int HasSpell = Animator.StringToHash ("HasSpell");

    CompositeDisposable _disposable = new CompositeDisposable ();
    /// <summary>
    /// Last clip name sent to Spine, compared each frame so work happens only when the Animator
    /// clip changes.
    /// </summary>
    private string _prevName;

    public Animator CastAnimator;

    TinyMessenger.TinyMessageSubscriptionToken token;

    private List<LogicEngine.ICommand> spellCommands;
    private Mage _mage;
    private GameObject _fx;

    void Awake ()
    {
        MageView.OnDataSet += OnDataSet;
        // Starts with HasSpell and IsComplete false until a mage and spell are bound.
        OnSetSpell (null);
        OnIsComplete (false);

        token = MessageHub.Subscribe<LogicCommandMessage> (OnCommand);
    }

    private void OnCommand (LogicCommandMessage message)
    {
        var cmd = message.Sender as LogicEngine.ICommand;

        // Reacts only to a cast by the bound mage of the spell type this view currently shows.
        if (cmd is PlaySpellCommand playSpellCommand && playSpellCommand.Mage == _mage && playSpellCommand.SpellType == MageView.SpellSchemeView.Data.SpellType) {
            // Keeps a reference to the command's own list, so the removals below shrink that same
            // list.
            spellCommands = playSpellCommand.SpellCommands;
            
            OnIsCasting(true);
            
            CastAnimator?.gameObject.SetVisible(true);
        }

        // Each later message whose sender belongs to the cast is removed; with three sub-commands,
        // the third drops Count to 0 and clears IsCasting.
        if (spellCommands != null && spellCommands.Contains (cmd)) {
            spellCommands.Remove (cmd);

            if(spellCommands.Count == 0)
                OnIsCasting(false);
        }
    }

    void Update ()
    {
        // The first clip on layer 0 decides the Spine animation; with no clip the name is empty.
        var clips = Animator.GetCurrentAnimatorClipInfo (0);
        var name = "";

        if (clips.Length > 0)
            name = (clips [0].clip)?.name ?? "";

        if (_prevName != name) {
            // Looped on track 0; calling this only on a change keeps Spine from restarting the
            // animation every frame.
            SkeletonGraphic.AnimationState.SetAnimation (0, name, true);
            _prevName = name;

            if (name == ActiveFXStateName) {
                ActiveFX?.gameObject.Show ();
                ActiveFX?.Play ();
            } else {
                ActiveFX?.gameObject.Hide ();
                ActiveFX?.Stop ();
            }

            if (name == CastActiveFXStateName) {
                // Registered with DelayController while the cast-active clip plays and removed on
                // any other clip change.
                DelayController.instance.AddDelay (this);
            } else {
                DelayController.instance.RemoveDelay (this);
            }
        }
    }

    private void OnDestroy ()
    {
        _disposable?.Dispose ();
        if (token != null)
            MessageHub.Unsubscribe<LogicCommandMessage> (token);

        if (MageView != null)
            MageView.OnDataSet -= OnDataSet;

        if (_mage?.Character != null) {
            _mage.Character.StatSystem.OnStatChanged -= StatChanged;
        }
    }

    private void OnDataSet (object data)
    {
        if (_mage != null) {
            // Clear disposes the previous mage's spell and IsComplete subscriptions before
            // rebinding.
            _disposable.Clear ();
            _mage.Character.StatSystem.OnStatChanged -= StatChanged;
        }

        // Data that is not a Mage leaves _mage null and nothing bound.
        _mage = data as Mage;

        if (_mage != null) {
            _disposable.Add (_mage.SpellScheme.Subscribe (OnSpellChange));
            _mage.Character.StatSystem.OnStatChanged += StatChanged;
            SetMemory();
        }
    }

    private void StatChanged(LogicEngine.Character character, LogicEngine.StatType stat, int before, int after)
    {

    }

    private void SetMemory()
    {
        // Picks the skin from known spells integer-divided by 3, so 7 spells gives memory_lvl2.
        int memoryLevel = _mage.Character.SpellSystem.KnownSpells.Count / 3;
        SkeletonGraphic.Skeleton.SetSkin($"memory_lvl{memoryLevel}");
    }

    private void OnSpellChange (SpellScheme spellScheme)
    {
        OnSetSpell (spellScheme);

        if (spellScheme != null)
            _disposable.Add (spellScheme.IsComplete.Subscribe (OnIsComplete));
    }

    private void OnSetSpell (SpellScheme spell)
    {
        this.Animator.SetBool (HasSpell, spell != null);
    }

    private void OnIsComplete (bool isComplete)
    {
        this.Animator.SetBool (IsComplete, isComplete);
    }

    private void OnIsCasting (bool isCasting)
    {
        this.Animator.SetBool (IsCasting, isCasting);

        if (isCasting) {
            // Needs MageView.Data with a current spell scheme; a missing data set or entry just
            // skips the effect.
            var go = SpellFXDataSet?.GetData (MageView.Data.SpellScheme.Value.SpellType.ID, true)?.Prefab;
            if (go != null) {
                // The effect is parented to FX_Anchor and centred on it.
                _fx = Instantiate (go, FX_Anchor.transform);
                _fx.transform.localPosition = Vector3.zero;
            }
        }
    } 
}
