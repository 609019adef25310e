// What the scene and prefab files would hold, built in code with plain values of this host's own; the art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RootMotion.Demos;
using RootMotion.FinalIK;
using RootMotion.FinalIK.Demos;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// The position is local to parent, which means world space when parent is null.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 position, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>An object with a box collider; a Rigidbody makes it a body.</summary>
    static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger = false, string tag = "Untagged")
    {
        var go = Make(name, parent, position);
        var c = go.AddComponent<Collider>();
        c.size = size;
        c.isTrigger = trigger;
        // Player parts use the Player tag, the ground NotDestroyer, and the lift and swing
        // MovingArea; everything else stays Untagged.
        go.tag = tag;
        return go;
    }

    /// <summary>
    /// set runs right after the component is added, so its fields are filled before the caller gets
    /// it back.
    /// </summary>
    static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>A private [SerializeField], as the scene file would set it.</summary>
    static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

    static Text Label(string name, Transform parent, string text = "") => Add<Text>(Make(name, parent, Vector3.zero), t => t.text = text);
    static Image Picture(string name, Transform parent) => Add<Image>(Make(name, parent, Vector3.zero));

    /// <summary>
    /// Inactive objects serve as prefabs to clone; Program's Find and Screen look only at active
    /// objects, so templates never show up there.
    /// </summary>
    static GameObject Template(GameObject go) { go.SetActive(false); return go; }

    /// <summary>
    /// One atlas shared by every UI row, slot and HUD icon that is given one.
    /// </summary>
    static readonly SpriteAtlas Atlas = new SpriteAtlas { name = "Atlas" };

    /// <summary>
    /// Order matters: the camera controller exists before the UI that takes it, and every location
    /// prefab is registered before UpdateItem is sent.
    /// </summary>
    public static void Build()
    {
        var camera = Make("Main Camera", null, new Vector3(0, 2, -5), typeof(Camera));
        camera.tag = "MainCamera";
        // The controller is given its own camera's transform, Distance 5 and Smooth 10.
        var cameraController = Add<CameraController>(camera, c => { c.PlayerCamera = camera.transform; c.Distance = 5; c.Smooth = 10; });

        var player = BuildPlayer();
        BuildPlayerData();
        BuildUI(cameraController);

        Add<AdsManagerCrutch>(Make("Ads", null, Vector3.zero), a =>
        {
            // The banner position is a private field, so it is set by reflection; its anchor sits
            // at (540, 100).
            SetField(a, "positionGO", Make("BannerPosition", null, new Vector3(540, 100, 0), typeof(RectTransform)).transform);
            a.appId = "ca-app-pub-0000000000000000~0000000000";
            a.adUnitIdBanner = "ca-app-pub-0000000000000000/0000000001";
            a.adUnitIdInterstitial = "ca-app-pub-0000000000000000/0000000002";
        });
        Add<OneSignalManager>(Make("OneSignal", null, Vector3.zero), o => o.appID = "00000000-0000-0000-0000-000000000000");
        Add<GPGController>(Make("GPG", null, Vector3.zero));

        Resources.Add("Font/Font", new Font());
        Locations();
        // Each location prefab gets UpdateItem once, after both are in Resources.
        foreach (GameObject level in Resources.LoadAll("Locations", typeof(GameObject))) level.SendMessage("UpdateItem");
    }

    /// <summary>The location prefabs, and the drop LEVEL_01's rain makes, as the Resources folder holds them.</summary>
    static void Locations()
    {
        // A 0.3 m cube with a body, registered as Items/Drop and also handed straight to
        // LEVEL_01's rain.
        var drop = Box("Drop", null, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f));
        drop.AddComponent<Rigidbody>();
        Resources.Add("Items/Drop", drop);
        Resources.Add("Locations/LEVEL_01", BuildLevel1(drop));
        Resources.Add("Locations/LEVEL_02", BuildLevel2());
    }

    /// <summary>
    /// The other scripts' scene, which Unity would load on its own: the location screenshots, the iTween samples and
    /// the Final IK demos.
    /// </summary>
    public static void BuildDemos()
    {
        var camera = Make("Main Camera", null, new Vector3(0, 2, -5), typeof(Camera));
        camera.tag = "MainCamera";
        // The demo scene reuses the same location prefabs for the screenshot script.
        Make("Screenshots", null, Vector3.zero, typeof(ScreenShootLEvel));
        Locations();

        Make("MoveSample", null, new Vector3(-3, 1, 5), typeof(MoveSample));
        Make("RotateSample", null, new Vector3(0, 1, 5), typeof(RotateSample));
        Make("SampleInfo", null, Vector3.zero, typeof(SampleInfo));

        var boxer = Make("Boxer", null, new Vector3(3, 1, 5));
        var arm = Make("Arm", boxer.transform, new Vector3(0.3f, 0.5f, 0));
        var pin = Make("Pin", null, new Vector3(4, 1.5f, 8));
        // The AimIK is added inside the setter, so it exists before AimBoxing receives it; its
        // solver drives the Arm child.
        Add<AimBoxing>(boxer, b => { b.aimIK = Add<AimIK>(boxer, a => a.solver.transform = arm.transform); b.pin = pin.transform; });

        var aimer = Make("Aimer", null, new Vector3(-3, 0, 8), typeof(SimpleAimingSystem));
        var target = Make("Target", null, new Vector3(-2, 1.5f, 12));
        // The aiming system is fetched from the same object, where Make already added it.
        Add<CharacterControllerSimpleAim>(aimer, c => { c.aimingSystem = aimer.GetComponent<SimpleAimingSystem>(); c.target = target.transform; });

        var spider = Make("MechSpider", null, new Vector3(0, 0, 8), typeof(MechSpider), typeof(ParticleSystem));
        // MechSpider and the ParticleSystem come with Make; the controller is kept so
        // MechSpiderParticles can be given it next.
        var controller = Add<MechSpiderController>(spider, c => { c.mechSpider = spider.GetComponent<MechSpider>(); c.cameraTransform = camera.transform; });
        Add<MechSpiderParticles>(spider, p => p.mechSpiderController = controller);
    }

    static GameObject BuildPlayer()
    {
        var player = Make("Player", null, Vector3.zero, typeof(Animator), typeof(GenericPoser));
        // Maps each part's name to its body, so a part can joint to and list the parents built
        // before it.
        var parts = new Dictionary<string, Rigidbody>();
        // parent is the joint's body and parents the chain up to HIP, nearest first; both are
        // looked up by name, so each parent must be built before its children or the lookup throws
        // KeyNotFoundException.
        Rigidbody Part(string name, ERagdollPart part, Vector3 position, Vector3 size, string parent, params string[] parents)
        {
            var go = Box(name, player.transform, position, size, tag: "Player");
            var body = Add<Rigidbody>(go, r => r.drag = 1.5f);
            Add<RagdollHelper>(go, h => { h.Part = part; h.Parents = parents.Select(p => parts[p]).ToArray(); });
            if (parent != null) go.AddComponent<Joint>().connectedBody = parts[parent];
            return parts[name] = body;
        }
        // HIP is the root: no parent, so no joint and an empty chain.
        Part("HIP", ERagdollPart.HIP, new Vector3(0, 1, 0), new Vector3(0.4f, 0.3f, 0.3f), null);
        Part("SPINE", ERagdollPart.SPINE, new Vector3(0, 1.3f, 0), new Vector3(0.35f, 0.3f, 0.25f), "HIP", "HIP");
        Part("TORS", ERagdollPart.TORS, new Vector3(0, 1.65f, 0), new Vector3(0.45f, 0.4f, 0.3f), "SPINE", "SPINE", "HIP");
        // The head's body is kept for the redirect plate below.
        var head = Part("HEAD", ERagdollPart.HEAD, new Vector3(0, 2, 0), new Vector3(0.25f, 0.3f, 0.25f), "TORS", "TORS", "SPINE", "HIP");
        Part("HAND_L", ERagdollPart.HAND, new Vector3(-0.35f, 1.5f, 0), new Vector3(0.15f, 0.6f, 0.15f), "TORS", "TORS", "SPINE", "HIP");
        Part("HAND_R", ERagdollPart.HAND, new Vector3(0.35f, 1.5f, 0), new Vector3(0.15f, 0.6f, 0.15f), "TORS", "TORS", "SPINE", "HIP");
        Part("LEG_L", ERagdollPart.LEG, new Vector3(-0.12f, 0.45f, 0), new Vector3(0.15f, 0.8f, 0.15f), "HIP", "HIP");
        Part("LEG_R", ERagdollPart.LEG, new Vector3(0.12f, 0.45f, 0), new Vector3(0.15f, 0.8f, 0.15f), "HIP", "HIP");
        // A thin plate 0.15 m in front of the head, jointed to it, whose RagdollRedirect points at
        // the head's helper.
        var redirect = Box("HeadRedirect", head.transform, new Vector3(0, 0, 0.15f), new Vector3(0.2f, 0.2f, 0.05f), tag: "Player");
        Add<Rigidbody>(redirect, r => r.drag = 1.5f);
        redirect.AddComponent<Joint>().connectedBody = head;
        Add<RagdollRedirect>(redirect, r => r.RedirectRagdoll = head.GetComponent<RagdollHelper>());
        Add<Player>(player, p => p.PowerScale = 100);
        // Sent only once every part and the Player component exist.
        player.SendMessage("UpdateRagdoll");
        return player;
    }

    /// <summary>
    /// Indexed by (int)ERagdollPart in BuildPlayerData, so it must follow the enum's order; an
    /// ERagdollPart.COUNT above 6 would throw IndexOutOfRangeException.
    /// </summary>
    static readonly string[] PartNames = { "Head", "Hand", "Leg", "Tors", "Spine", "Hip" };

    static void BuildPlayerData()
    {
        var go = Make("PlayerData", null, Vector3.zero, typeof(AudioSource));
        // Inactive templates under PlayerData, each with an AutoDisable wait of 0.5 s.
        GameObject Blood(string name)
        {
            var b = Template(Make(name, go.transform, Vector3.zero));
            Add<AutoDisable>(b, a => a.WaitTime = 0.5f);
            return b;
        }
        Add<PlayerData>(go, d =>
        {
            // One entry per achievement type, with tiers at 1, 5 and 20; e.g. DAMAGE_HEAD gets the
            // description DAMAGE HEAD: <i> hits.
            d.Achievements = Enumerable.Range(0, (int)EAchievementType.COUNT).Select(i => new PlayerData.AchievementData
            {
                Type = (EAchievementType)i,
                Description = ((EAchievementType)i).ToString().Replace("_", " ") + ": <i> hits",
                Data = new[] { 1, 5, 20 }.Select(n => new PlayerData.AchievData { NeedCount = n }).ToArray(),
            }).ToArray();
            // Both arrays follow ERagdollPart's order like PartNames; NONE gives a part's top tier
            // no achievement of its own.
            EAchievementType[] damage = { EAchievementType.DAMAGE_HEAD, EAchievementType.DAMAGE_HAND, EAchievementType.DAMAGE_LEG, EAchievementType.DAMAGE_TORS, EAchievementType.DAMAGE_SPINE, EAchievementType.DAMAGE_HIPS };
            EAchievementType[] smash = { EAchievementType.BRAINS_OUT, EAchievementType.NONE, EAchievementType.NONE, EAchievementType.HEART_OUT, EAchievementType.NONE, EAchievementType.CRACKED_NUTS };
            // Three tiers per part, with magnitude ranges (1, 6), (6, 15) and (15, 15), worth 10,
            // 25 and 50 points; e.g. the first part's tiers are Head bump, Head crack and Head
            // smash.
            d.HitData = Enumerable.Range(0, (int)ERagdollPart.COUNT).Select(i => new PlayerData.HitScoreData
            {
                Part = (ERagdollPart)i,
                Data = new List<PlayerData.PartData>
                {
                    new PlayerData.PartData { NeedMagnitude = new Vector2(1, 6), Multiplier = 0.1f, Score = 10, Name = PartNames[i] + " bump", HitText = "Ouch!", Achievement = damage[i] },
                    new PlayerData.PartData { NeedMagnitude = new Vector2(6, 15), Multiplier = 0.25f, Score = 25, Name = PartNames[i] + " crack", HitText = "Crack!", Achievement = damage[i] },
                    new PlayerData.PartData { NeedMagnitude = new Vector2(15, 15), Multiplier = 0.5f, Score = 50, Name = PartNames[i] + " smash", HitText = "SMASH!", Achievement = smash[i] },
                },
            }).ToList();
            d.RandomHitClips = new[] { new AudioClip { name = "Hit1" }, new AudioClip { name = "Hit2" } };
            // The source is the one Make put on this object.
            d.Source = go.GetComponent<AudioSource>();
            d.BloodEffect = Blood("Blood");
            d.LargeBloodEffect = Blood("LargeBlood");
            d.UsingMaterialForLocations = new Material { name = "Location" };
            d.UsingMaterialForTNT = new Material { name = "TNT" };
        });
    }

    static void BuildUI(CameraController cameraController)
    {
        var canvas = Make("Canvas", null, Vector3.zero, typeof(RectTransform));
        var arrow = Template(Make("Arrow", canvas.transform, Vector3.zero));
        var windows = new List<IWindow>();
        // Each window starts inactive, gets its type and joins windows, the list the manager
        // receives at the end.
        T Window<T>(string name, EWindowType type) where T : IWindow
        {
            var w = Add<T>(Template(Make(name, canvas.transform, Vector3.zero)), x => x.Type = type);
            windows.Add(w);
            return w;
        }

        var menu = Window<MainMenuWindow_UUI>("MainMenu", EWindowType.MAIN);
        // Only the menu title gets a FontUpdater.
        Label("Title", menu.transform, "Main menu").gameObject.AddComponent<FontUpdater>();

        var game = Window<InGameWindow_UUI>("InGame", EWindowType.IN_GAME);
        game.Fill = Picture("Fill", game.transform);
        game.ScoreText = Label("Score", game.transform);
        game.SpeedText = Label("Speed", game.transform);
        game.PlayButton = Label("Play", game.transform, "Play").gameObject;
        game.RestartButton = Label("Restart", game.transform, "Restart").gameObject;
        game.TimeToEnd = 1;
        game.MinimumMagnitude = 0.5f;
        game.TimeToWaitMagnitude = 1;
        game.CamController = cameraController;

        var locations = Window<LocationWindow_UUI>("Locations", EWindowType.LOCATIONS);
        locations.LocationParent = Make("List", locations.transform, Vector3.zero);
        locations.ScrollPanel = locations.LocationParent.AddComponent<ScrollRect>();
        // The row template sits beside the list, not in it, and starts inactive.
        var line = Template(Make("LocationLine", locations.transform, Vector3.zero));
        locations.LocationPrefab = Add<LocationLine_UUI>(line, l =>
        {
            l.NameLocation = Label("Name", line.transform);
            l.Icon = Picture("Icon", line.transform);
            // Buy starts hidden, while Select and the selected icon are shown.
            l.BuyButton = Template(Label("Buy", line.transform, "Buy").gameObject);
            l.SelectButton = Label("Select", line.transform, "Select").gameObject;
            l.SelectIcon = Picture("Selected", line.transform).gameObject;
            l.Atlas = Atlas;
        });

        var achievements = Window<AchievementWindow_UUI>("Achievements", EWindowType.ACHIVEMENTS);
        achievements.AchievementParent = Make("List", achievements.transform, Vector3.zero);
        achievements.ScrollPanel = achievements.AchievementParent.AddComponent<ScrollRect>();
        var row = Template(Make("AchievementLine", achievements.transform, Vector3.zero));
        achievements.AchievementPrefab = Add<AchievementLine_UUI>(row, l =>
        {
            l.NameText = Label("Name", row.transform);
            l.CountText = Label("Count", row.transform);
            l.Icon = Picture("Icon", row.transform);
            l.Atlas = Atlas;
        });

        var over = Window<GameOverWindow_UUI>("GameOver", EWindowType.GAME_OVER);
        over.ScoreText = Label("Score", over.transform);
        over.DistanceText = Label("Distance", over.transform);
        over.HightScoreText = Label("BestScore", over.transform);
        over.HitsText = Label("Hits", over.transform);
        over.HitsParent = Make("HitStrip", over.transform, Vector3.zero);
        over.HitScroll = over.HitsParent.AddComponent<ScrollRect>();
        // Slot templates for the two strips, each inactive and given the shared atlas.
        var hitSlot = Template(Make("HitSlot", over.transform, Vector3.zero));
        over.HitSlotPrefab = Add<HitSlot_UUI>(hitSlot, s =>
        {
            s.Icon = Picture("Icon", hitSlot.transform);
            s.Count = Label("Count", hitSlot.transform);
            s.Atlas = Atlas;
        });
        over.AchievementParent = Make("AchievementStrip", over.transform, Vector3.zero);
        over.AchievementScroll = over.AchievementParent.AddComponent<ScrollRect>();
        var achievementSlot = Template(Make("AchievementSlot", over.transform, Vector3.zero));
        over.AchievementSlotPrefab = Add<AchievementSlot_UUI>(achievementSlot, s =>
        {
            s.Icon = Picture("Icon", achievementSlot.transform);
            s.Atlas = Atlas;
        });
        over.DescriptionPanel = Make("Description", over.transform, Vector3.zero);
        over.DescriptionText = Label("Text", over.DescriptionPanel.transform);
        over.DeltaPosition = new Vector3(0, 60, 0);

        var hud = Make("HUD", canvas.transform, Vector3.zero);
        var icon = Template(Make("HitIcon", hud.transform, Vector3.zero));
        // The icon template lives under the HUD; its Icon and Count children are built inside the
        // setter, before the manager gets it.
        Add<GUIIconsManager>(hud, g =>
        {
            g.IconsRoot = Make("Icons", hud.transform, Vector3.zero);
            g.IconsPrefab = Add<HitIcon>(icon, h => { h.Icon = Picture("Icon", icon.transform); h.Count = Label("Count", icon.transform); });
            g.MessageText = Label("Message", hud.transform);
            // The message text is orange-yellow (1, 0.8, 0).
            g.MessageText.color = new Color(1, 0.8f, 0);
            g.IconHeight = 60;
            g.IconWidth = 20;
            g.HeightDicrease = 0.05f;
            g.Atlas = Atlas;
        });

        // Added last, so windows already holds all five windows.
        Add<WindowsManager_UUI>(canvas, m =>
        {
            m.Windows = windows;
            m.ArrowObject = arrow;
            m.ScreenSprite = Picture("ScreenEffect", canvas.transform);
            // The full-screen effect starts fully transparent.
            m.ScreenSprite.color = new Color(1, 1, 1, 0);
        });
    }

    /// <summary>
    /// Both locations share this: a ground, a spawn and the Level component; root is passed out for
    /// the items.
    /// </summary>
    static GameObject Level(string name, out Transform root)
    {
        var level = Make(name, null, Vector3.zero);
        root = level.transform;
        // 80 by 80 m, its top at y 0 (centre −0.5, height 1), centred 10 m ahead so it reaches
        // from z −30 to 50.
        var ground = Box("Ground", root, new Vector3(0, -0.5f, 10), new Vector3(80, 1, 80), tag: "NotDestroyer");
        ground.AddComponent<MeshRenderer>();
        var spawn = Make("Spawn", root, Vector3.zero);
        // The spawn at the level's origin is also the Level's PlayerPosition.
        spawn.AddComponent<RotatingPlayer>();
        Add<Level>(level, l =>
        {
            l.PlayerPosition = spawn.transform;
            l.PushPower = 8;
            l.DinamityPower = 10;
            l.AreaForcePower = 20;
            l.ExplosionForce = 5;
            // Drag 1.5, the same as the player's part bodies.
            l.System.RagdollPartsPhysics.DragForce = 1.5f;
        });
        return level;
    }

    /// <summary>
    /// Nodes are kept in the order given; the rides and the lift use three.
    /// </summary>
    static iTweenPath Path(GameObject go, params Vector3[] nodes) => Add<iTweenPath>(go, p => p.nodes = nodes.ToList());

    /// <summary>
    /// A 1 m trigger with a Pose child holding HAND_L and HAND_R turned −90 and 90 degrees about z,
    /// plus a path from at over top to end.
    /// </summary>
    static GameObject Ride<T>(string name, Transform root, Vector3 at, Vector3 top, Vector3 end) where T : MonoBehaviour
    {
        var go = Box(name, root, at, new Vector3(1, 1, 1), true);
        var pose = Make("Pose", go.transform, Vector3.zero);
        Make("HAND_L", pose.transform, Vector3.zero).transform.localEulerAngles = new Vector3(0, 0, -90);
        Make("HAND_R", pose.transform, Vector3.zero).transform.localEulerAngles = new Vector3(0, 0, 90);
        var effect = Make("Effect", go.transform, Vector3.zero);
        var path = Path(go, at, top, end);
        var ride = go.AddComponent<T>();
        // Only HarryMetla and SparrowLift are wired; any other T is added with nothing set.
        if (ride is HarryMetla h) { h.Root = pose.transform; h.Path = path; h.Effect = effect; }
        if (ride is SparrowLift s) { s.Root = pose.transform; s.Path = path; s.Effect = effect; }
        return go;
    }

    /// <summary>
    /// Every level item in a lane of its own, 6 m from the spawn, beyond the camera that turns about the body: on a
    /// bearing every 22 degrees (clockwise seen from above, 0 straight ahead), the straight lane left clear.
    /// </summary>
    static GameObject BuildLevel1(GameObject drop)
    {
        var level = Level("LEVEL_01", out var root);

        // E.g. the Bomber at (4.32, 4.17) lies √(4.32² + 4.17²) ≈ 6.0 m out at atan2(4.32, 4.17) ≈
        // 46°; this wall takes the 24° lane, the plank 91° and the lift 181°.
        var wall = Box("Wall", root, new Vector3(2.48f, 1, 5.57f), new Vector3(2, 2, 1));
        // A kinematic body, handed to MovingObject.
        Add<MovingObject>(wall, m => m.Body = Add<Rigidbody>(wall, b => b.isKinematic = true));
        Box("Bomber", root, new Vector3(4.32f, 0.5f, 4.17f), Vector3.one).AddComponent<MeshRenderer>().gameObject.AddComponent<Bomber>();
        Box("Increaser", root, new Vector3(5.6f, 1.3f, 2.15f), Vector3.one, true).AddComponent<Increaser>();
        // Two planks of group 1, stacked at 0.5 and 1.5 m; the lower needs one hit, the upper
        // none, and both have TimeToHide 2.
        Add<Connector>(Box("Plank", root, new Vector3(6, 0.5f, -0.1f), Vector3.one), c => { c.GroupID = 1; c.NeedHits = 1; c.TimeToHide = 2; });
        Add<Connector>(Box("Plank", root, new Vector3(6, 1.5f, -0.1f), Vector3.one), c => { c.GroupID = 1; c.NeedHits = 0; c.TimeToHide = 2; });
        Add<Connector>(Box("Glass", root, new Vector3(5.48f, 0.5f, -2.44f), Vector3.one), c => { c.NeedHits = 0; c.TimeToInvoke = 0.5f; });
        // Along its own bearing: 6 m out at ground level, up to 4 m high at 10 m out, down to 1 m
        // at 15 m out.
        Ride<HarryMetla>("Broom", root, new Vector3(4.17f, 1, -4.32f), new Vector3(6.95f, 4, -7.19f), new Vector3(10.42f, 1, -10.79f));
        var animated = Box("Gate", root, new Vector3(2.25f, 0.5f, -5.56f), Vector3.one);
        Add<AnimationAction>(animated, a => a.TargetAnimation = Add<Animation>(animated));

        // Triggers tagged MovingArea, each with a jointed Hook 0.5 m above.
        var lift = Box("Lift", root, new Vector3(-0.1f, 0.5f, -6), Vector3.one, true, "MovingArea");
        Make("Hook", lift.transform, new Vector3(0, 0.5f, 0)).AddComponent<Joint>();
        // The lift's path rises from its spot to y 3 at z −11 and comes down at z −15.
        Add<MovingArea>(lift, m => { m.Path = Path(lift, new Vector3(-0.1f, 0.5f, -6), new Vector3(-0.19f, 3, -11), new Vector3(-0.26f, 0.5f, -15)); m.IsNeedScreenEffect = true; });
        var swing = Box("Swing", root, new Vector3(-2.34f, 0.5f, -5.52f), Vector3.one, true, "MovingArea");
        Make("Hook", swing.transform, new Vector3(0, 0.5f, 0)).AddComponent<Joint>();
        // The swing has a 2 s Animation instead of a path, and has IsNeedRestoreLevelAfterEnd set.
        Add<Animation>(swing, a => a.length = 2);
        Add<MovingArea>(swing, m => m.IsNeedRestoreLevelAfterEnd = true);
        // The broom's ride turned to the 226° bearing, with the same 6, 10 and 15 m distances and
        // the same heights.
        Ride<SparrowLift>("Sparrow", root, new Vector3(-4.32f, 1, -4.17f), new Vector3(-7.19f, 4, -6.95f), new Vector3(-10.79f, 1, -10.42f));
        Add<Destroyer>(Box("Destroyer", root, new Vector3(-5.56f, 0.5f, -2.25f), Vector3.one), d => d.Radius = 1.2f);
        // The first crate is about 1.41 m from the destroyer, the second about 1.20 m; only the
        // first gets a renderer and has its name set through it.
        Box("Crate", root, new Vector3(-6.11f, 0.5f, -3.55f), Vector3.one).AddComponent<MeshRenderer>().name = "Crate Item";
        Box("Crate", root, new Vector3(-6.67f, 0.5f, -2.7f), Vector3.one);

        var force = Box("ForceArea", root, new Vector3(-6.5f, 1, 0), new Vector3(2, 2, 2), true);
        // The force area is turned −90° about x.
        force.transform.localEulerAngles = new Vector3(-90, 0, 0);
        force.AddComponent<ForceArea>();
        var teleport = Box("Teleport", root, new Vector3(-5.52f, 0.5f, 2.34f), Vector3.one, true);
        // The end lies 15 m out on the teleport's own bearing, √(13.81² + 5.86²) ≈ 15.0, and 3 m
        // up.
        Add<Teleport>(teleport, t => t.End = Make("End", root, new Vector3(-13.81f, 3, 5.86f)).transform);
        Box("Dicreaser", root, new Vector3(-4.24f, 1, 4.24f), Vector3.one, true).AddComponent<Dicreaser>();
        Box("Pusher", root, new Vector3(-2.44f, 0.5f, 5.48f), Vector3.one, true).AddComponent<Pusher>();

        // Beyond the lanes, about 14 m out and 5 m up: the drop template with X and Z 2, at most 3
        // drops, TimeToGenerate 0.3.
        Add<Rain>(Make("Rain", root, new Vector3(10, 5, 10)), r => { r.ItemPrefab = drop; r.X = 2; r.Z = 2; r.MaxCount = 3; r.TimeToGenerate = 0.3f; });
        // A 0.5 m box centred at 0.25, so it rests on the ground's top at 0.
        var ball = Box("Ball", root, new Vector3(-12, 0.25f, 12), new Vector3(0.5f, 0.5f, 0.5f));
        Add<Rigidbody>(ball, b => b.drag = 0.5f);
        Add<Refresher>(ball, r => r.InitForce = new Vector3(0, 0, 1));

        var mover = Box("Mover", root, new Vector3(-3, 3, 12), Vector3.one);
        // Two zero nodes, then the mover's world position, (−3, 3, 12), since the level root is at
        // the origin.
        Add<AutoMove>(mover, m => { m.Path = Path(mover, Vector3.zero, Vector3.zero, mover.transform.position); m.Distance = 2; m.Axis = Vector3.right; });
        // Sent after Add, so the path and settings are already in place.
        mover.SendMessage("FirstPoint");
        var shuttle = Box("Shuttle", root, new Vector3(3, 3, 12), Vector3.one);
        // The chained assignment gives both waits 0.5 s.
        Add<AutoMoveUpdated>(shuttle, m => { m.Axis = Vector3.right; m.Distance = 2; m.State = AutoMoveUpdated.EMoveState.ON_START; m.WaitTimeOnEnd = m.WaitTimeOnStart = 0.5f; });
        shuttle.SendMessage("CreateLine");
        Add<AutoRotate>(Box("Fan", root, new Vector3(0, 4, 15), Vector3.one), r => { r.Axis = Vector3.up; r.AngleDelta = 30; r.MinSpeed = 20; r.MaxSpeed = 40; });
        Box("Watcher", root, new Vector3(6, 3, 12), Vector3.one).AddComponent<AutoRotateToPlayer>();
        return level;
    }

    static GameObject BuildLevel2()
    {
        var level = Level("LEVEL_02", out var root);
        // The only item: a Bomber 4 m straight ahead, without the renderer LEVEL_01's Bomber has.
        Box("Bomber", root, new Vector3(0, 0.5f, 4), Vector3.one).AddComponent<Bomber>();
        return level;
    }
}
