/*
 * Builds the game scene in code: templates go under a Prefabs root that stays inactive, and every
 * scene object, component and serialized field goes under a Scene root that is switched on only at
 * the end. Build makes every GameObject through Make and every component through Add. It leaves
 * the inspector and notification panels to BuildInspector and BuildNotifications, and keeps in its
 * public fields what Program presses and prints.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as the Unity editor would hold it: objects, prefabs and every
/// field the scripts read, wired under an inactive root that is then activated.
/// </summary>
public class GameScene
{
    public LocationInspector inspector;
    public GameObject canvas, dieRollPanel, notificationPanel;
    public Transform cardParent, lootIconParent;
    public Button exploreButton, restButton, closeButton, endTurnButton, continueButton, mainMenuButton;
    public Text diceText, notificationText;
    public TextMeshProUGUI banner;
    public SaveManager saveManager;
    public NotificationManager notificationManager;
    public ColorManager colorManager;
    public MenuMusic menuMusic;
    public CrisisCounter crisisCounter;

    /// <summary>
    /// A fresh scene; with continueGame the automatic save is loaded when LoadInfo finds one.
    /// </summary>
    public static GameScene Build(bool continueGame)
    {
        PlayerLoop.NewScene();
        var s = new GameScene();
        // Components added beneath an inactive root do not wake until that root is switched on;
        // Prefabs never is, so its templates only serve to be copied.
        GameObject prefabs = Make("Prefabs", null, false);
        Transform root = Make("Scene", null, false).transform;
        // Location types are the file names, without extension, in Resources/LocationContents; a
        // file Park.txt gives type Park and a sprite named Location_Park, the name
        // Location.LoadIllustration asks SpriteManager for.
        string[] types = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "LocationContents")).Select(Path.GetFileNameWithoutExtension).ToArray();
        string[] loot = { "Book", "Character", "Food", "Item", "Threat" };
        Add<SpriteManager>(Make("SpriteManager", root), new { spriteList = types.Select(t => "Location_" + t).Concat(loot.Select(t => "Icon_" + t)).Select(n => new Sprite { name = n }).ToList() });

        GameObject location = Make("Location", prefabs.transform, true, "Location");
        Add<Location>(location, new { locationMarker = Make("Marker", location.transform, false) });
        Add<LocationMouseEvents>(location);
        Add<SpriteRenderer>(location);
        GameObject line = Make("ConnectionLine", prefabs.transform, true, "ConnectionLine");
        Add<LineRenderer>(line);
        Add<ConnectionLine>(line);
        Make("ConnectionLines", root);

        GameObject mapGenerator = Make("MapGenerator", root);
        s.saveManager = Add<SaveManager>(mapGenerator, new { locationPrefab = location });
        Add<MapGenerator>(mapGenerator, new { saveManager = s.saveManager, linePrefab = line });
        // The && keeps LoadInfo from being called for a new game, and when no save is found
        // loadGame stays false; the flag is set before any region exists or any component wakes.
        SaveManager.loadGame = continueGame && s.saveManager.LoadInfo() != null;
        Region downtown = Add<Region>(Make("Downtown", root), new { name = "Downtown", locationPrefab = location, linePrefab = line, maxLocations = 6 });
        Region outskirts = Add<Region>(Make("Outskirts", root), new { name = "Outskirts", locationPrefab = location, linePrefab = line, maxLocations = 6 });
        // Three columns of two a region; the facing columns of the two regions link across.
        for (int i = 0; i < 6; i++)
        {
            // Trace for i = 5: column 2, row 1, so Downtown gets a spawn at (20, 12) that links to
            // Outskirts, and Outskirts gets one at (50, 12) with no edge region; only Downtown's
            // spawn at (0, 0) is kept for Apartment.
            Spawn(downtown, new Vector3(i / 2 * 10, i % 2 * 12, 0), i / 2 == 2 ? outskirts : null, i == 0 ? "Apartment" : "");
            Spawn(outskirts, new Vector3(30 + i / 2 * 10, i % 2 * 12, 0), i / 2 == 0 ? downtown : null, "");
        }

        GameObject sfx = Make("SFX", root);
        Add<SFX>(sfx);
        Add<AudioSource>(sfx);
        Add<AudioManager>(sfx, new { sounds = new List<AudioClip> { new AudioClip { name = "move_pin_1" }, new AudioClip { name = "move_pin_2" } } });
        Add<MarkerMovement>(Make("Pin", root));
        GameObject camera = Make("Main Camera", root, true, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -50);
        Add<Camera>(camera);
        Add<FocusOnLocation>(camera);

        GameObject hq = Make("HQ", root);
        // The six level models start hidden; HQ.UpdateModels shows only the one whose index equals
        // GameProgress.HQLevel.
        HQ hqScript = Add<HQ>(hq, new { cityName = "Haven", models = Enumerable.Range(0, 6).Select(i => Make("HQ Level " + i, hq.transform, false)).ToList() });
        GameObject ui = Make("UI", root);
        s.dieRollPanel = Make("DieRollPanel", ui.transform, false);
        s.diceText = Add<Text>(Make("Dice", s.dieRollPanel.transform));
        s.endTurnButton = Add<Button>(Make("EndTurnButton", s.dieRollPanel.transform));
        // Anonymous members written as s.dieRollPanel and s.diceText take the names dieRollPanel
        // and diceText, which is how Add matches them to UI's fields.
        s.endTurnButton.onClick = Add<UI>(ui, new { hq = hqScript, s.dieRollPanel, s.diceText }).EndTurn;

        BuildInspector(s, root, prefabs.transform);
        BuildNotifications(s, root);

        s.colorManager = Add<ColorManager>(Make("ColorManager", root));
        // Each public Color field gets a shade from its index, with red rising and green falling:
        // with four fields, index 1 gets (0.25, 0.75, 0.5).
        FieldInfo[] colors = typeof(ColorManager).GetFields().Where(f => f.FieldType == typeof(Color)).ToArray();
        for (int i = 0; i < colors.Length; i++)
            colors[i].SetValue(s.colorManager, new Color(i / (float)colors.Length, 1 - i / (float)colors.Length, 0.5f));
        GameObject map = Make("Map", root);
        List<Texture> textures = new[] { "Spring", "Summer", "Autumn", "Winter" }.Select(n => new Texture { name = "Map_" + n }).ToList();
        // The map mesh starts on Map_Spring, the first texture, and Program prints that name in
        // its header.
        Add<MeshRenderer>(map).material.mainTexture = textures[0];
        Add<MapTexture>(map, new { textureList = textures });
        GameObject crisisCounter = Make("CrisisCounter", root);
        s.crisisCounter = Add<CrisisCounter>(crisisCounter, new { lights = Enumerable.Range(0, 5).Select(i => Add<Image>(Make("Light " + i, crisisCounter.transform))).ToArray(), lightOn = new Color(1, 0, 0), lightOff = new Color(0.3f, 0.3f, 0.3f) });
        s.menuMusic = Add<MenuMusic>(Make("MenuMusic", root), new { mixer = new AudioMixer() });

        // Switching the root on last wakes every component with its fields already set, and
        // singletons such as HQ.instance and CrisisCounter.instance are assigned in their Awake.
        root.gameObject.SetActive(true);
        return s;
    }

    /// <summary>
    /// Builds the inspector's inactive canvas and its templates under Prefabs; the explore and rest
    /// buttons sit inside their own wings, so hiding a wing takes its button off the screen for
    /// Program.Press.
    /// </summary>
    static void BuildInspector(GameScene s, Transform root, Transform prefabs)
    {
        GameObject inspector = Make("LocationInspector", root);
        s.canvas = Make("Canvas", inspector.transform, false);
        Transform c = s.canvas.transform;
        s.cardParent = Make("Cards", c).transform;
        s.lootIconParent = Make("LootIcons", c).transform;
        Transform exploreWing = Make("ExploreWing", c).transform;
        Transform restWing = Make("RestWing", c).transform;
        s.exploreButton = Add<Button>(Make("ExploreButton", exploreWing));
        s.restButton = Add<Button>(Make("RestButton", restWing));
        s.closeButton = Add<Button>(Make("CloseButton", c));
        // ObjectiveCard.Init writes into the first Text among its children, so only this card
        // template gets a Text child.
        GameObject objectiveCard = Make("ObjectiveCard", prefabs);
        Add<ObjectiveCard>(objectiveCard);
        Add<Text>(Make("Text", objectiveCard.transform));
        GameObject lootIcon = Make("LootIcon", prefabs);
        Add<Image>(lootIcon);
        // backgroundColorDisabled is white with zero alpha, so a disabled background is fully
        // transparent.
        s.inspector = Add<LocationInspector>(inspector, new
        {
            s.lootIconParent,
            s.cardParent,
            s.canvas,
            exploreWing,
            restWing,
            s.exploreButton,
            s.restButton,
            searchPrefab = Add<SearchCard>(Make("SearchCard", prefabs)).gameObject,
            threatPrefab = Add<ThreatCard>(Make("ThreatCard", prefabs)).gameObject,
            objectivePrefab = objectiveCard,
            crisisPrefab = Add<CrisisCard>(Make("CrisisCard", prefabs)).gameObject,
            hardshipPrefab = Add<HardshipCard>(Make("HardshipCard", prefabs)).gameObject,
            lootIconPrefab = lootIcon,
            illustration = Add<Image>(Make("Illustration", c)),
            background = Add<Image>(Make("Background", c)),
            locationText = Add<TextMeshProUGUI>(Make("LocationText", c)),
            cardExpander = Add<CardExpander>(Make("CardExpander", c)),
            cardSpawnTop = Make("CardSpawnTop", c).transform,
            cardSpawnBottom = Make("CardSpawnBottom", c).transform,
            locationIllustration = Make("LocationIllustration", c).transform,
            backgroundColorEnabled = Color.white,
            backgroundColorDisabled = new Color(1, 1, 1, 0),
        });
        // Plain assignment replaces any earlier handler, so each button runs just its inspector
        // method.
        s.exploreButton.onClick = s.inspector.ExploreLocation;
        s.restButton.onClick = s.inspector.RestLocation;
        s.closeButton.onClick = s.inspector.Disable;
    }

    /// <summary>
    /// The panel and both its buttons start hidden, and the banner starts at zero alpha, which
    /// Program treats as not showing.
    /// </summary>
    static void BuildNotifications(GameScene s, Transform root)
    {
        GameObject notifications = Make("Notifications", root);
        s.notificationPanel = Make("ContentPanel", notifications.transform, false);
        Transform panel = s.notificationPanel.transform;
        s.notificationText = Add<Text>(Make("Text", panel));
        s.continueButton = Add<Button>(Make("ContinueButton", panel, false));
        s.mainMenuButton = Add<Button>(Make("MainMenuButton", panel, false));
        Add<Notifications>(notifications, new { contentPanel = s.notificationPanel, continueButton = s.continueButton.gameObject, mainMenuButton = s.mainMenuButton.gameObject, board = panel.gameObject, s.notificationText, notificationImage = Add<Image>(panel.gameObject) });
        // Continue hides the panel and also its own button, which stays off until something shows
        // it again.
        s.continueButton.onClick = () =>
        {
            s.notificationPanel.SetActive(false);
            s.continueButton.gameObject.SetActive(false);
        };
        s.mainMenuButton.onClick = () => EndGame.ChangeScene("MainMenu_scene");

        GameObject banner = Make("NotificationText", root);
        s.banner = Add<TextMeshProUGUI>(banner);
        s.banner.color = new Color(1, 1, 1, 0);
        Add<NotificationText>(banner, new { notText = s.banner });

        GameObject manager = Make("NotificationManager", root);
        // Popup order matches the fields set below, from index 0 characterLoss to index 4
        // populationVictory; each popup starts hidden, with a fade start of 2 and a Text child
        // showing its own name.
        GameObject[] popups = new[] { "characterLoss", "crisisLoss", "survivalVictory", "questVictory", "populationVictory" }.Select(n =>
        {
            GameObject popup = Make(n, manager.transform, false);
            Add<Notification>(popup, new { fadeStart = 2f });
            Add<Image>(popup);
            Add<Text>(Make("Text", popup.transform)).text = n;
            return popup;
        }).ToArray();
        s.notificationManager = Add<NotificationManager>(manager, new { characterLoss = popups[0], crisisLoss = popups[1], survivalVictory = popups[2], questVictory = popups[3], populationVictory = popups[4] });
    }

    static void Spawn(Region region, Vector3 position, Region edgeRegion, string staticType)
    {
        // The spawn is placed by local position, so it moves with its region.
        GameObject spawn = Make("Spawn", region.transform);
        spawn.transform.localPosition = position;
        Add<LocationSpawn>(spawn, new { edgeRegion, staticType });
    }

    /// <summary>
    /// A null parent leaves the object at the top level; objects are active unless told otherwise.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Adds the component and sets its fields, public or [SerializeField], as the editor would.
    /// </summary>
    static T Add<T>(GameObject g, object fields = null) where T : Component, new()
    {
        // Each property of the anonymous object names an instance field of T, public or not: new {
        // maxLocations = 6 } sets maxLocations to 6. Null fields sets nothing, and a name that T
        // lacks makes GetField return null and SetValue throw.
        T component = g.AddComponent<T>();
        foreach (PropertyInfo p in fields?.GetType().GetProperties() ?? new PropertyInfo[0])
            typeof(T).GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, p.GetValue(fields));
        return component;
    }
}
