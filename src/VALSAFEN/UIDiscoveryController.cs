/*
 * Runs the on-map discovery notifications. It listens to the discovery manager, queues newly added
 * cards and records updated entries. It also keeps a notification panel that shows the count of
 * unseen entries. While the component is enabled, a coroutine takes one queued card at a time
 * whenever the delay controller is inactive, and plays a map effect at the hex coordinate of the
 * card's source. The controller shows itself on the map scene and hides on any other scene. Hiding
 * clears both the queued cards and the recorded entries. Start sets the static instance and
 * registers the event handlers, and Destroy removes the handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


namespace VALSAFEN
{
    public class UIDiscoveryController : UIBaseElement
    {
        /// <summary>
        /// Assigned in Start rather than Awake, so it stays null until Start has run.
        /// </summary>
        public static UIDiscoveryController instance;
        public GameObject DiscoveryNotificationPrefab;

        public GameObject DiscoveryCardPrefab;
        public UIDiscoveryCardGroup DiscoveryCardGroup;

        public UIBaseElement DiscoveryNotificationPanel;

        public Button NotificationButton;
        public UITextView NotificationCount;

        /// <summary>
        /// Popup card views currently on screen. They shift right each time a new popup appears,
        /// and each is removed when its popup starts fading out.
        /// </summary>
        private List<UIDiscoveryCardView> _discoveryCardViews = new List<UIDiscoveryCardView>();
        /// <summary>
        /// Cards waiting to be shown on the map, in arrival order. OnDiscoveryCardAdded does not
        /// add a card that is already waiting.
        /// </summary>
        private Queue<DiscoveryCard> _discoveryCards = new Queue<DiscoveryCard>();
        /// <summary>
        /// Entries already handled. A repeated update for the same entry schedules nothing new
        /// until HideCard clears this list.
        /// </summary>
        private List<DiscoveryEntry> _discoveryEntries = new List<DiscoveryEntry>();

        public GameObject Content;

        private UIDiscoveryNotificatiion _notificationForm;
        private bool _notificationIsPlaying;

        /// <summary>
        /// Source types for which NotificationRequired can return true. The match is on the exact
        /// runtime type, so subclasses do not match.
        /// </summary>
        private List<Type> notificationTypes = new List<Type>()
        {
            typeof(clItemType), typeof(clLocationType), typeof(DwellingType), typeof(DangerType),
            typeof(AreaType), typeof(CreatureType)
        };

        /// <summary>
        /// Seconds to wait after taking a card before the coroutine may take the next one.
        /// </summary>
        private float _delayStep = 1f;
        private const float Delay = 0.5f;

        /// <summary>
        /// Item groups that qualify an item type for notification. Awake fills this from GameData.
        /// </summary>
        private List<clItemGroup> notificationItemTypes;

        /// <summary>
        /// Cards whose source has one of these exact types never enter the queue.
        /// </summary>
        private List<Type> SourceTypesToIgnore = new List<Type>()
        {
            typeof(CreatureFamily),
        };

        /// <summary>
        /// Handle of the running CardsCoroutine, so OnDisable can stop it. OnEnable starts a new
        /// one each time.
        /// </summary>
        private Coroutine _cardsCoroutine;

        public override void Awake()
        {
            base.Awake();
            this.notificationItemTypes = new List<clItemGroup>()
            {
                GameData.ItemGroups_Obj.AlchemyResources,
                GameData.ItemGroups_Obj.FoodResources
            };
        }

        private void Start()
        {
            instance = this;

            GM.EventManager.OnSceneLoaded += OnSceneLoaded;
            GM.DiscoveryManager.OnDiscoveryCardAdded += OnDiscoveryCardAdded;
            GM.DiscoveryManager.OnDiscoveryEntryUpdate += OnDiscoveryEntryUpdate;

            NotificationButton?.onClick.AddListener(OnClickNotification);
            SetNotificationPanel();

            Hide();
        }

        public override void Destroy()
        {
            base.Destroy();
            GM.EventManager.OnSceneLoaded -= OnSceneLoaded;
            GM.DiscoveryManager.OnDiscoveryCardAdded -= OnDiscoveryCardAdded;
            GM.DiscoveryManager.OnDiscoveryEntryUpdate -= OnDiscoveryEntryUpdate;
        }

        /// <summary>
        /// Shows only on the map scene. Any other scene hides the controller, which also clears the
        /// queue through Hide.
        /// </summary>
        private void OnSceneLoaded(Scene scene)
        {
            if (scene.name == GM.GameManager.MapScene)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }


        private void OnEnable()
        {
            _cardsCoroutine = StartCoroutine(CardsCoroutine());
        }

        private void OnDisable()
        {
            if (_cardsCoroutine != null)
            {
                StopCoroutine(_cardsCoroutine);
                _cardsCoroutine = null;
            }
        }

        /// <summary>
        /// Loops for as long as the component is enabled. Each pass waits 0.2 s. It also waits
        /// Delay while the delay controller is active or missing, and waits _delayStep after taking
        /// a card. Example: with one queued card and no active delay, the card is shown at once,
        /// and 1 s plus 0.2 s pass before the next check.
        /// </summary>
        private IEnumerator CardsCoroutine()
        {
            yield return new WaitForSeconds(Delay);

            while (true)
            {
                // A missing DelayController counts as active, so no card is shown until one
                // exists.
                if ((DelayController.instance?.IsActive ?? true))
                {
                    yield return new WaitForSeconds(Delay);
                }
                else if (!_discoveryCards.IsNullOrEmpty() && !_notificationIsPlaying)
                {
                    DiscoveryCard card = _discoveryCards.Dequeue();
                    // ShowOnMap runs from a DOTween callback at time 0 instead of directly inside
                    // the coroutine.
                    DOTween.Sequence().InsertCallback(0, () =>
                    {
                        ShowOnMap(card);
                    });

                    yield return new WaitForSeconds(_delayStep);
                }

                yield return new WaitForSeconds(0.2f);
            }
        }

        /// <summary>
        /// Spawns a ghost card at the source's hex. It moves the ghost 30 units along negative z
        /// over 1.5 s, fades it over 1 s starting at 0.75 s, and destroys it at 3 s. A source
        /// without a coordinate shows nothing.
        /// </summary>
        private void ShowFlyingCard(DiscoveryCard card)
        {
            if (GM.DiscoveryManager.GetCardSource(card) is not IHasCoord source)
            {
                return;
            }

            HexCoord coord = source.Coordinate;

            GameObject ghost = PrefabManager.Create("UI_Discovery_Notification_Ghost");
            ghost.GetComponentInChildren<UIDiscoveryCardView>()?.SetData(card);

            Vector2 worldPos = GM.MapManager.HexMapView.GetWorldPosition(coord);
            ghost.transform.position = worldPos;

            GM.MapManager.MapCamera.ScreenToWorldPoint(Content.transform.position);

            Sequence seq = DOTween.Sequence()
                .Insert(0, ghost.transform.DOMove(ghost.transform.position + Vector3.back * 30f, 1.5f))
                .Insert(0.75f, ghost.transform.GetComponent<CanvasGroup>()?.DOFade(0, 1));

            seq.InsertCallback(3, () => Destroy(ghost));
        }

        /// <summary>
        /// Example: an item type in AlchemyResources or FoodResources returns true, and one in
        /// neither group returns false. A location type returns true.
        /// </summary>
        private bool NotificationRequired(DiscoveryCard card)
        {
            if (notificationTypes.Contains(card.Source.GetType()) == false)
            {
                return false;
            }

            if (card.Source is clItemType itemType)
            {
                return itemType.Groups.Intersect(notificationItemTypes).Any();
            }

            return true;
        }

        private void SetNotificationPanel()
        {
            // The panel's visibility and its count both come from the manager's unseen-entry
            // count. A count of zero hides the panel.
            int count = GM.DiscoveryManager.GetUnseenEntriesCount();
            DiscoveryNotificationPanel?.SetVisible(count > 0, false);
            NotificationCount?.SetValue(count);
        }

        private void OnClickNotification()
        {
            GM.UIManager.CreateForm<UIDiscoveryForm>()?.ShowContent();
        }

        public override void Hide()
        {
            base.Hide();
            HideCard();
        }

        private void OnOkClick()
        {
            if (_discoveryCards.Count > 0)
            {
                ShowNextCard();
            }
            else
            {
                HideCard();
            }

            SetNotificationPanel();
        }

        private void ShowNextCard()
        {
            SetNotificationPanel();
        }

        /// <summary>
        /// Drops every queued card and recorded entry, then refreshes the panel. Hide calls this,
        /// so leaving the map scene discards pending notifications.
        /// </summary>
        public void HideCard()
        {
            _discoveryCards.Clear();
            _discoveryEntries.Clear();
            SetNotificationPanel();
        }

        /// <summary>
        /// A card is added only if it has not been shown yet, its source is not an ignored type,
        /// and it is not already queued.
        /// </summary>
        private void OnDiscoveryCardAdded(DiscoveryCard discoveryCard)
        {
            if (discoveryCard.IsShown)
            {
                return;
            }

            if (SourceTypesToIgnore.Contains(discoveryCard.Source.GetType()))
            {
                return;
            }

            if (_discoveryCards.Contains(discoveryCard))
            {
                return;
            }

            _discoveryCards.Enqueue(discoveryCard);
        }

        private float _currentDelay = 0;

        private void Update()
        {
            if (!_discoveryCards.IsNullOrEmpty() && Time.time - _currentDelay <= 0)
            {
                _currentDelay = Time.time + _delayStep;
            }
        }

        /// <summary>
        /// Creates a popup card under Content, 50 units up and fully transparent. Over 0.2 s it
        /// fades in, slides into place and punches its scale, while the existing popups slide 50
        /// units right. After 5 s it fades, rises and shrinks, and its view is destroyed 0.2 s
        /// later.
        /// </summary>
        private void ShowPopup(DiscoveryCard discoveryCard)
        {
            GameObject ghost = PrefabManager.Create(DiscoveryCardPrefab);
            RectTransform ghostRect = ghost.GetComponent<RectTransform>();
            UIDiscoveryCardView cardView = ghost.GetComponent<UIDiscoveryCardView>();
            CanvasGroup canvasGroup = ghost.GetComponent<CanvasGroup>();

            ghost.transform.SetParent(Content.transform);
            ghostRect.localPosition = Vector3.zero + new Vector3(0, 50, 0); // Mind Offset
            cardView.SetData(discoveryCard);
            cardView.OnClick += () => OnCardClick(cardView);

            canvasGroup.alpha = 0;
            Sequence seq = DOTween.Sequence()
                .Insert(0f, canvasGroup.DOFade(1, 0.2f))
                .Insert(0f, ghostRect.DOAnchorPos(Vector2.zero, 0.2f))
                .Insert(0f, ghostRect.DOPunchScale(Vector3.one * 0.05f, 0.2f));

            Vector3 offset = new Vector3(50, 0, 0); // Mind Offset
            _discoveryCardViews.ForEach(view =>
                view.GetComponent<RectTransform>().DOAnchorPos(offset, 0.3f).SetRelative());

            _discoveryCardViews.Add(cardView);

            DOVirtual.DelayedCall(5, () =>
            {
                Sequence seq = DOTween.Sequence()
                    .Insert(0f, canvasGroup.DOFade(0, 0.2f))
                    .Insert(0f, ghostRect.DOAnchorPos(new Vector2(0, 50), 0.2f))
                    .Insert(0f, ghostRect.DOScale(0.7f, 0.2f));

                seq.InsertCallback(0.2f, () =>
                {
                    // Clearing OnClick before destroying the view drops the closure that captured
                    // this view.
                    cardView.OnClick = null;
                    cardView.Destroy();
                });

                // Removed from the list at once, so later popups no longer shift it while it
                // fades.
                _discoveryCardViews.Remove(cardView);
            });
        }

        /// <summary>
        /// Plays the map effect at the source's hex 0.5 s after the call. A source without a
        /// coordinate is skipped.
        /// </summary>
        private static void ShowOnMap(DiscoveryCard card)
        {
            Sequence seq = DOTween.Sequence();

            if (GM.DiscoveryManager.GetCardSource(card) is not IHasCoord source)
            {
                return;
            }

            HexCoord coord = source.Coordinate;

            seq.InsertCallback(0.5f, () => { ShowCoordFX(coord); });
        }

        private static void ShowCoordFX(HexCoord coord)
        {
            GameObject go = PrefabManager.Create("Map_Discovery_FX");

            Vector2 worldPos = GM.MapManager.HexMapView.GetWorldPosition(coord);
            go.transform.position = worldPos;
        }

        private void OnCardClick(UIDiscoveryCardView cardView)
        {
            GM.DiscoveryManager.ShowDiscoveryCard(cardView.Data);
        }

        /// <summary>
        /// Each entry triggers one panel refresh half a second later. Further updates for the same
        /// entry do nothing until HideCard clears the list.
        /// </summary>
        private void OnDiscoveryEntryUpdate(DiscoveryCard discoveryCard, DiscoveryEntry discoveryEntry)
        {
            if (_discoveryEntries.Contains(discoveryEntry))
            {
                return;
            }

            _discoveryEntries.Add(discoveryEntry);

            DOVirtual.DelayedCall(0.5f, () =>
            {
                ShowDiscoveryEntryNotification(discoveryCard, discoveryEntry);
            });
        }

        private void ShowDiscoveryEntryNotification(DiscoveryCard discoveryCard, DiscoveryEntry discoveryEntry)
        {
            // Makes the controller visible before refreshing the unseen count.
            Show();
            SetNotificationPanel();
        }
    }
}
