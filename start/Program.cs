// The host's part of starting the game, as the Unity player does it: paths, start-up hooks, the boot
// scene's persistent objects, then frames until the game quits or standard input ends. Each line
// typed is run by the game's command terminal.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CommandTerminal;
using Cards;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using VALSAFEN;
using VALSAFEN.Map;
using ValsaFen.Map.Hexagons;
using FoW;
using PathologicalGames;
using VALSAFEN.UI;
using VALSAFEN.Portraits;

public static class Program
{
    const float FrameTime = 1f / 60f;

    /// <summary>Boots the game as the player does, up to the main menu (the tests boot the same way).</summary>
    public static void Boot(string content, string persistent)
    {
        Player.SetPaths(Path.Combine(content, "Data"), persistent, Path.Combine(content, "StreamingAssets"),
            Path.Combine(content, "Resources"), Path.Combine(content, "Addressables"));

        // GM.Init is one of the hooks (before the scene loads), so the scene objects find every
        // manager ready.
        Player.RunInitializeHooks(typeof(GM).Assembly);
        Placeholders.AddFormPrefabs();
        LoadBootScene();
        SceneManager.sceneLoaded += (scene, mode) => FillScene(scene);

        // The boot ends when the data is in and the main menu shows; the terminal listens after.
        Player.RunUntil(() => GM.GameManager?.IsLoaded == true && GM.AudioManager?.IsLoaded == true, 600);
    }

    /// <summary>
    /// Arguments: [content folder, default ./content] [persistent folder, default the user's data
    /// folder]. The content folder holds Data, StreamingAssets, Resources and Addressables.
    /// </summary>
    static void Main(string[] args)
    {
        string content = Path.GetFullPath(args.Length > 0 ? args[0] : "content");
        string persistent = args.Length > 1
            ? Path.GetFullPath(args[1])
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "valsafen");
        Boot(content, persistent);

        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();

        var clock = System.Diagnostics.Stopwatch.StartNew();
        long frames = 0;
        while (!Player.QuitRequested && !lines.IsCompleted)
        {
            // As in the player, an exception in a command is logged and the loop goes on.
            while (lines.TryTake(out string line))
            {
                try { Terminal.Shell.RunCommand(line); }
                catch (Exception e) { Debug.LogException(e); }
            }

            Player.Frame(FrameTime);
            frames++;

            int wait = (int)(frames * FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0)
                Thread.Sleep(wait);
        }
    }

    /// <summary>
    /// The persistent objects of the boot scene. ApplicationEvents, CoroutineRunner and
    /// SteamClientController keep themselves across scene loads; the others sit under a
    /// DoNotDestroy root. The root is filled in while inactive, as a scene is, so every object
    /// wakes with its fields set.
    /// </summary>
    static void LoadBootScene()
    {
        new GameObject("ApplicationEvents").AddComponent<ApplicationEvents>();
        new GameObject("CoroutineRunner").AddComponent<CoroutineRunner>();
        new GameObject("SteamClientController").AddComponent<SteamClientController>();

        var root = new GameObject("Persistent");
        root.SetActive(false);
        root.AddComponent<DoNotDestroy>();

        var delayController = Child(root, "DelayController").AddComponent<DelayController>();
        delayController.DelayDataSet = Resources.Load<FloatDataSet>("Data/Delay_DataSet");

        var canvasObject = Child(root, "Canvas");
        var canvasInit = canvasObject.AddComponent<UICanvasInit>();
        canvasInit.Canvas = canvasObject.AddComponent<Canvas>();

        Child(root, "MusicController").AddComponent<MusicController>();

        // The discovery notices over every screen; a card opened in the book hides them (UIDiscoveryForm.ShowCard).
        var discovery = Child(canvasObject, "DiscoveryController").AddComponent<UIDiscoveryController>();
        // The unseen-entries notice: its panel shows while entries are unseen, with their count and the button to the book.
        discovery.DiscoveryNotificationPanel = Child(discovery.gameObject, "DiscoveryNotificationPanel").AddComponent<UIBaseElement>();
        discovery.NotificationButton = Child(discovery.DiscoveryNotificationPanel.gameObject, "NotificationButton").AddComponent<UnityEngine.UI.Button>();
        discovery.NotificationCount = Text(discovery.DiscoveryNotificationPanel.gameObject, "NotificationCount");

        // The portrait rig: the parts are posed in front of a camera that draws into the render
        // texture (blank here), with the dead look's colour effect and overlay.
        var portraitGenerator = Child(root, "PortraitGenerator").AddComponent<PortraitGenerator>();
        var portraitCamera = Child(portraitGenerator.gameObject, "PortraitCamera").AddComponent<Camera>();
        portraitGenerator.rendTex = portraitCamera.targetTexture = new RenderTexture(256, 256, 24);
        portraitGenerator.AmplifyColorEffect = portraitCamera.gameObject.AddComponent<AmplifyColorEffect>();
        portraitGenerator.DeadPortraitGroup = Child(portraitGenerator.gameObject, "DeadPortraitGroup");
        portraitGenerator.portraitParts = new List<PortraitPart>();
        foreach (EPortraitPartType type in Enum.GetValues(typeof(EPortraitPartType)))
        {
            if (type == EPortraitPartType.NONE)
                continue;
            var partObject = Child(portraitGenerator.gameObject, type.ToString());
            var part = type == EPortraitPartType.Eyes ? partObject.AddComponent<EyesPortraitPart>() : partObject.AddComponent<PortraitPart>();
            part.PartType = type;
            part.LineSprite = Child(partObject, "Line").AddComponent<SpriteRenderer>();
            part.BaseSprite = Child(partObject, "Base").AddComponent<SpriteRenderer>();
            part.ShadowSprite = Child(partObject, "Shadow").AddComponent<SpriteRenderer>();
            portraitGenerator.portraitParts.Add(part);
        }

        root.SetActive(true);
    }

    /// <summary>
    /// The game scenes' objects, made when the engine loads a scene: each scene has a root named
    /// like it (GameManager.GetRootObject finds it), the map and editor scenes hold the MapManager
    /// and the fog of war, the encounter scene the BattleController and its views. Filled while inactive, as above.
    /// </summary>
    static void FillScene(Scene scene)
    {
        var root = new GameObject(scene.name);
        root.SetActive(false);
        SceneManager.MoveGameObjectToScene(root, scene);

        // The editor scene holds the same map view and camera rig as the map scene.
        if (scene.name == GM.GameManager.MapScene || scene.name == GM.GameManager.EditorScene)
        {
            // The map camera rig: anchor, tilt anchor, camera. MapCameraNavigation zooms by moving the
            // camera back along local z within ClampSize (1 to 200 units) and tilts it by
            // CameraAngleCurve over that range: leaning 30 degrees closest in, straight down fully
            // out. The camera starts halfway out, tilted to match.
            var anchor = Child(root, "CameraAnchor");
            var rotationAnchor = Child(anchor, "CameraRotationAnchor");
            var cameraObject = Child(rotationAnchor, "MapCamera");
            var camera = cameraObject.AddComponent<Camera>();
            var cameraController = cameraObject.AddComponent<CameraController>();
            cameraController.CameraType = ECameraType.MapCamera;
            cameraController.Camera = camera;
            cameraObject.AddComponent<MapCameraCulling>().Camera = camera;
            var navigation = anchor.AddComponent<MapCameraNavigation>();
            navigation.CameraAnchor = anchor;
            navigation.CameraRotationAnchor = rotationAnchor;
            navigation.MapCamera = camera;
            navigation.CameraAngleCurve = new AnimationCurve(new Keyframe(0f, -30f), new Keyframe(1f, 0f));
            const float distance = 100f;
            cameraObject.transform.localPosition = new Vector3(0f, 0f, -distance);
            float zoom = (distance - navigation.ClampSize.x) / (navigation.ClampSize.y - navigation.ClampSize.x);
            rotationAnchor.transform.localRotation = Quaternion.Euler(navigation.CameraAngleCurve.Evaluate(zoom), 0f, 0f);

            // The UI map camera, which finds the hex under the cursor (MapManager.CursorMapPos projects
            // the cursor through it onto the map): orthographic, looking straight down on the anchor
            // and showing what the map camera shows there at the starting distance.
            var uiCameraObject = Child(anchor, "UIMapCamera");
            uiCameraObject.transform.localPosition = new Vector3(0f, 0f, -distance);
            var uiCamera = uiCameraObject.AddComponent<Camera>();
            uiCamera.orthographic = true;
            uiCamera.orthographicSize = distance * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            var uiCameraController = uiCameraObject.AddComponent<CameraController>();
            uiCameraController.CameraType = ECameraType.UIMapCamera;
            uiCameraController.Camera = uiCamera;

            var mapManager = Child(root, "MapManager").AddComponent<MapManager>();
            var hexMapView = mapManager.HexMapView = Child(root, "HexMapView").AddComponent<HexMapView>();
            // The hex view's assets, blank: no art is drawn here.
            hexMapView.MeshAsset = new Mesh();
            hexMapView.HexMaterial = new Material(Shader.Find("Standard"));
            hexMapView.FogPrefab = Resources.Load<GameObject>("Prefabs/Map_Hex_Fog");
            hexMapView.HighlightPrefab = Resources.Load<GameObject>("Prefabs/Map_Hex_Highlight");
            hexMapView.OutlinePrefab = Resources.Load<GameObject>("Prefabs/Map_Hex_Outline");
            hexMapView.BiomeMapObjectsDataSet = Resources.Load<BiomeMapObjectsDataSet>("Prefabs/BiomeMapObjects_DataSet");
            hexMapView.BiomeSplatDataSet = Resources.Load<BiomeSplatDataSet>("Prefabs/BiomeSplat_DataSet");

            // The fog covers every map either scene shows: the chapter and tutorial maps near hex
            // (0, 0) (the tutorial's reaches hex (23, 20), Tutorial.CreateScenarios's exit) and the
            // editor's, built around hex (100, 100) (MapEditorManager.CreateMap), about 1700 world
            // units out, which the map scene plays too (MapEditorManager.PlayMap). With a texel every
            // 8 units each hex (over 17 units across) holds one, as FOWManager.RedrawFOW needs.
            var fowObject = Child(root, "FOW");
            var fow = fowObject.AddComponent<FOWController>();
            fow.FOW = fowObject.AddComponent<FogOfWar>();
            fow.FOW.mapSize = 4096;
            fow.FOW.mapResolution = new Vector2Int(512, 512);
            fow.FowPlane = Child(fowObject, "FowPlane");
            fow.Renderer = fow.FowPlane.AddComponent<MeshRenderer>();
            fow.Renderer.sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));

            // The pool the map's objects spawn from (PoolController, PrefabManager).
            var pool = Child(root, "MapPool");
            pool.AddComponent<SpawnPool>().poolName = "Map";
            pool.AddComponent<PoolController>();
            Child(root, "CursorAdditionalInfo").AddComponent<CursorAdditionalInfo>();
            Child(root, "MapPathController").AddComponent<MapPathController>().PathPointPrefab = Resources.Load<GameObject>("Prefabs/Map_Path_Point");
        }
        else if (scene.name == GM.GameManager.EncounterScene)
        {
            var battleController = Child(root, "BattleController").AddComponent<BattleController>();
            battleController.Draft_Canvas = Child(root, "Draft_Canvas");
            battleController.Draft_Blocker = Child(root, "Draft_Blocker");
            battleController.SpellTypeSelectFrom_Anchor = Child(root, "SpellTypeSelectFrom_Anchor").AddComponent<RectTransform>();
            var retreat = Child(root, "Retreat").AddComponent<UIRetreatController>();
            retreat.Button = retreat.gameObject.AddComponent<UIButton>();
            retreat.Button.Button = retreat.gameObject.AddComponent<UnityEngine.UI.Button>();
            battleController.RetreatController = retreat;

            // The battle screen's buttons (Awake wires them) and the lists of the environmental
            // effects and conditions; the visuals list shows every one of them again, each view
            // with the effect's FX, which a trigger plays.
            battleController.EndRoundButton = MageButton(root, "EndRoundButton");
            battleController.LogButton = MageButton(root, "LogButton");
            battleController.LootButton = MageButton(root, "LootButton");
            battleController.DeckInfoButton = MageButton(root, "DeckInfoButton");
            battleController.AlchemyButton = MageButton(root, "AlchemyButton");
            battleController.EnviromentalEffectGroup = Child(root, "EnviromentalEffectGroup").AddComponent<UIEnviromentalEffectGroup>();
            battleController.EnviromentalEffectGroup.Prefab = Resources.Load<GameObject>("Prefabs/UIEnviromentalEffectView");
            battleController.EnviromentalEffectGroup_Visuals = Child(root, "EnviromentalEffectGroup_Visuals").AddComponent<UIEnviromentalEffectGroup>();
            battleController.EnviromentalEffectGroup_Visuals.Prefab = Resources.Load<GameObject>("Prefabs/UIEnviromentalEffectFXView");
            battleController.EnviromentalConditionGroup = Child(root, "EnviromentalConditionGroup").AddComponent<UIEnviromentalConditionGroup>();
            battleController.EnviromentalConditionGroup.Prefab = Resources.Load<GameObject>("Prefabs/UIEnviromentalConditionView");

            // The enemy and remains views of the battle screen, three of each (SetEnemiesLayout
            // reads three, SpawnEntity takes a free enemy view), each enemy view with its name, info
            // canvas, attack source highlight and attack view, whose preparation indicators
            // spawn from a blank prefab.
            var preparationIndicatorPrefab = Resources.Load<GameObject>("Prefabs/Battle_Preparation_Indicator");
            for (int i = 0; i < 3; i++)
            {
                var enemy = Child(battleController.gameObject, "Enemy" + i);
                var view = enemy.AddComponent<UIEncounterEntityView>();
                enemy.AddComponent<UnityEngine.UI.Button>();
                view.Name = Text(enemy, "Name");
                view.InfoCanvas = enemy.AddComponent<Canvas>();
                view.AttackView = enemy.AddComponent<UIAttackView>();
                view.AttackView.IndicatorsContent = enemy.transform;
                view.AttackView.PreparationIndicatorPrefab = preparationIndicatorPrefab;
                view.AttackSourceSelection = Child(enemy, "AttackSourceSelection");
                battleController.Enemies.Add(view);
                battleController.Remains.Add(Child(battleController.gameObject, "Remains" + i).AddComponent<UIDeathTypeView>());
            }

            // The mage views and their draft slots, three of each (BattlePhase spawns the first three
            // party members; OnRetreatMage opens the slot at the retreating view's index), each view
            // with its character (its name), token, spell scheme (its spell's name) and spell school
            // views, its buttons, its deck, discard and expire counters, its deck info panel and deck
            // preview, and the card views of a full hand (AddCardToHand takes a free one). A card is
            // clicked or dragged onto the spell scheme, which is clicked or takes the drop.
            for (int i = 0; i < 3; i++)
            {
                var mage = Child(battleController.gameObject, "Mage" + i);
                var view = mage.AddComponent<UIMageView>();
                mage.AddComponent<UnityEngine.UI.Button>();
                view.CharacterView = Child(mage, "CharacterView").AddComponent<UICharacterView>();
                view.CharacterView.PortraitView = view.CharacterView.gameObject.AddComponent<UIPortraitView>();
                view.CharacterView.Name = Text(view.CharacterView.gameObject, "Name");
                view.TokenSystemView = Child(mage, "TokenSystemView").AddComponent<UITokenSystemView>();
                view.SpellSchoolsView = Child(mage, "SpellSchoolsView").AddComponent<UISpellClassGroupView>();
                // Its views spawn from the spell school view's prefab; a click on one opens the
                // spellbook at the school (BattleController.OnSpellschoolClick).
                view.SpellSchoolsView.Prefab = Resources.Load<GameObject>("Prefabs/UISpellClassView");
                view.SpellSchemeView = Child(mage, "SpellSchemeView").AddComponent<UISpellSchemeView>();
                view.SpellSchemeView.gameObject.AddComponent<UnityEngine.UI.Button>();
                view.SpellSchemeView.gameObject.AddComponent<UIDropContainer>().Data = view.SpellSchemeView;
                view.SpellSchemeView.SpellType = Child(view.SpellSchemeView.gameObject, "SpellType").AddComponent<UISpellTypeView>();
                view.SpellSchemeView.SpellType.Name = Text(view.SpellSchemeView.SpellType.gameObject, "Name");
                view.SpellSchemeView.SpellType.CardSlotGroup = Child(view.SpellSchemeView.SpellType.gameObject, "CardSlotGroup").AddComponent<UICardSlotGroup>();
                // Its card slots spawn from a blank slot view, kept inactive under the view.
                var cardSlotPrefab = Child(view.SpellSchemeView.SpellType.CardSlotGroup.gameObject, "CardSlotPrefab");
                cardSlotPrefab.SetActive(false);
                var cardSlot = cardSlotPrefab.AddComponent<UICardSlotView>();
                cardSlotPrefab.AddComponent<UnityEngine.UI.Button>();
                cardSlot.ElementIcon = Child(cardSlotPrefab, "ElementIcon").AddComponent<UIElementView>();
                cardSlot.CanAddElementIndicator = Child(cardSlotPrefab, "CanAddElementIndicator").AddComponent<UIElementView>();
                cardSlot.CanNotAddElementIndicator = Child(cardSlotPrefab, "CanNotAddElementIndicator").AddComponent<UIElementView>();
                cardSlot.PlayableCard = Child(cardSlotPrefab, "PlayableCard").AddComponent<UIPlayableCardView>();
                cardSlot.PlayableCard.gameObject.AddComponent<UnityEngine.UI.Button>();
                view.SpellSchemeView.SpellType.CardSlotGroup.Prefab = cardSlotPrefab;
                view.PointerTriggerArea = mage.AddComponent<UnityEngine.UI.Image>();
                view.Spellbook_Button = MageButton(mage, "Spellbook_Button");
                view.DrawNewHand_Button = MageButton(mage, "DrawNewHand_Button");
                view.Retreat_Button = MageButton(mage, "Retreat_Button");
                view.UseItem_Button = MageButton(mage, "UseItem_Button");
                view.SpecialPower_Button = MageButton(mage, "SpecialPower_Button");
                view.DiscardSpell_Button = MageButton(mage, "DiscardSpell_Button");
                view.DeckInfoButton = MageButton(mage, "DeckInfoButton");
                view.DeckCount = Text(mage, "DeckCount");
                view.DiscardCount = Text(mage, "DiscardCount");
                view.ExpireCount = Text(mage, "ExpireCount");
                // The deck info panel, hidden until shown, with the preview of the deck's next cards.
                var deckInfoPanel = Child(mage, "DeckInfoPanel");
                deckInfoPanel.SetActive(false);
                view.DeckInfoPanel = deckInfoPanel.AddComponent<UIBaseElement>();
                view.DeckPreviewForm = Child(deckInfoPanel, "DeckPreview").AddComponent<UIDeckPreviewForm>();
                view.DeckPreviewForm.Cards = Child(view.DeckPreviewForm.gameObject, "Cards").AddComponent<UIPlayableCardGroup>();
                view.DeckPreviewForm.Cards.Prefab = Resources.Load<GameObject>("Prefabs/UIPlayableCardView");
                // The deck: the scene wires its click to the deck preview form by the mage view
                // (DeckPreviewController.ShowDeckPreview, which no code calls), and its close
                // button's to HideDeckPreview.
                var deck = Child(mage, "Deck");
                var deckPreviewController = deck.AddComponent<DeckPreviewController>();
                deckPreviewController.MageView = view;
                deckPreviewController.Anchor = deck;
                deck.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(deckPreviewController.ShowDeckPreview);
                Child(deck, "CloseDeckPreview").AddComponent<UnityEngine.UI.Button>().onClick.AddListener(deckPreviewController.HideDeckPreview);
                for (int c = 0; c < LogicEngine.CONST.MAX_CARDS; c++)
                {
                    var card = Child(mage, "Card" + c);
                    view.Cards.Add(card.AddComponent<UIPlayableCardView>());
                    card.AddComponent<UnityEngine.UI.Button>();
                    card.AddComponent<UIDraggable>();
                }
                battleController.Mages.Add(view);

                var slot = Child(battleController.gameObject, "MageSlot" + i).AddComponent<UIMageSlot>();
                slot.DraftButton = MageButton(slot.gameObject, "DraftButton");
                slot.Instructions = Child(slot.gameObject, "Instructions");
                battleController.MageSlots.Add(slot);
            }
        }

        root.SetActive(true);
    }

    /// <summary>A button of the battle screen: a UIButton over a Button.</summary>
    static UIButton MageButton(GameObject parent, string name)
    {
        var button = Child(parent, name);
        var uiButton = button.AddComponent<UIButton>();
        uiButton.Button = button.AddComponent<UnityEngine.UI.Button>();
        return uiButton;
    }

    /// <summary>A text of the battle screen: a UITextView over its TextMeshProUGUI.</summary>
    static UITextView Text(GameObject parent, string name)
    {
        var text = Child(parent, name).AddComponent<UITextView>();
        text.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
        return text;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
