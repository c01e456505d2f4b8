// The game's one scene, built in code in place of the engine's scene file: every object that the
// game's scripts look up or are given, with the counts that they index. Objects that start hidden
// (mode roots, the game-over board, the templates) start inactive. Missing art is a blank placeholder.
using System.Collections.Generic;
using System.Reflection;
using NobleMuffins.TurboSlicer;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// Builds the whole object graph in one call to Build; every other method builds one part, files it
/// into a manager's fields, and hands back what Build still has to wire into csGameManager.
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// Each entry gets one pool template, in this order. Bomb is the only type given BombTemplate;
    /// LianPu, value 20, is included while None and Random1 to Random6 are not, so the pool has no
    /// entry for them.
    /// </summary>
    static readonly ObjectType[] Launched =
    {
        ObjectType.Apple, ObjectType.Banana, ObjectType.Kiwi, ObjectType.Orange, ObjectType.Peach, ObjectType.Pear,
        ObjectType.Pineapple, ObjectType.Strawberry, ObjectType.Watermelon, ObjectType.Bomb, ObjectType.Frozen,
        ObjectType.DoubleScore, ObjectType.Party, ObjectType.Blueberry, ObjectType.LianPu
    };

    /// <summary>
    /// Ui makes one tip template and one InGameUITips entry per value here, in this order.
    /// </summary>
    static readonly TipsType[] TipTypes = { TipsType.Combo, TipsType.Deduction, TipsType.Freeze, TipsType.DoubleScore, TipsType.Party, TipsType.AddTime };

    /// <summary>
    /// Filled in by earlier steps of Build and read by later ones: Rig sets centerEye, leftPoint
    /// and rightPoint, Build sets prefabs, and Pool, Ui and Swords read them, so those calls must
    /// come after.
    /// </summary>
    static Transform prefabs, centerEye, leftPoint, rightPoint;

    /// <summary>A field the scene file sets that the script keeps protected or private.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// The order matters: Rig runs before the fade object is parented to centerEye, prefabs exists
    /// before Pool and Ui put templates under it, and csGameManager is added last so every
    /// reference it is given already exists.
    /// </summary>
    public static void Build()
    {
        // The two controllers start mirrored at x -0.3 and 0.3, with the same height and depth.
        OVRInput.SetLocalControllerPosition(OVRInput.Controller.LTouch, P(-0.3f, 1.0f, 0.3f));
        OVRInput.SetLocalControllerPosition(OVRInput.Controller.RTouch, P(0.3f, 1.0f, 0.3f));

        Add<csLocalizationManager>(Obj("LocalizationManager"));
        Add<csPlayerData>(Obj("PlayerData"));
        Add<csInputManager>(Obj("InputManager"));
        Rig();
        var fade = Obj("Fade", centerEye, P(0, 0, 0.2f));
        // A black sprite at full alpha, 1, sits in front of the eye on the same object as
        // csFadeManager.
        Add<SpriteRenderer>(fade, s => { s.sprite = Blank; s.color = new Color(0, 0, 0, 1); });
        Add<csFadeManager>(fade);
        prefabs = Obj("Prefabs", null, default, false).transform;
        var ground = Obj("Ground", null, P(0, 0, 0));
        // The box is 20 by 1 by 20 with its centre 0.5 below the object, so its top face lies at y
        // 0: -0.5 + 1 / 2 = 0.
        ground.tag = "Ground";
        Add<BoxCollider>(ground, b => { b.center = P(0, -0.5f, 0); b.size = P(20, 1, 20); });
        Mesh(ground);
        Pool();

        var manager = Obj("GameManager");
        // Every manager sits on the one GameManager object, so GetComponent on it finds any of
        // them.
        var scenes = Add<csSceneManager>(manager);
        var ui = Add<csUIManager>(manager);
        var audio = Add<csAudioManager>(manager);
        var score = Add<csScoreManager>(manager);
        var swords = Add<csSwordManager>(manager);
        var timer = Add<Timer>(manager);

        var mainMenuRoot = Obj("MainMenu", null, default, false);
        scenes.m_MainMenuObj = mainMenuRoot;
        // Classic gets 60 seconds and no lion, Time 30 seconds and no lion, Free 30 seconds with
        // the lion; the scene manager is given each mode's root object rather than its component.
        scenes.m_ClassicModeObj = Mode("ClassicMode", SceneType.ClassicModel, 60f, false).gameObject;
        scenes.m_TimeModeObj = Mode("TimeMode", SceneType.TimeModel, 30f, false).gameObject;
        scenes.m_FreeModeObj = Mode("FreeMode", SceneType.FreeModel, 30f, true).gameObject;

        // Menu puts csMainMenu on the menu root itself and returns it for csGameManager.
        var mainMenu = Menu(mainMenuRoot.transform, ui);
        Ui(ui);
        Audio(audio, manager.transform);
        var carrier = Swords(swords);
        Decor();

        // The effects hang 1 unit in front of the eye as its children, so they move with the view;
        // each starts inactive and carries a ParticleSystem and a mesh.
        var effects = Obj("Effects", centerEye, P(0, 0, 1f));
        GameObject Effect(string name)
        {
            var effect = Obj(name, effects.transform, default, false);
            Add<ParticleSystem>(effect);
            Mesh(effect);
            return effect;
        }
        var freeze = Effect("FreezeEffect");
        // Of the three effects only the freeze effect gets csUnscaledEffects.
        Add<csUnscaledEffects>(freeze);
        var doubleScore = Effect("DoubleScoreEffect");
        var party = Effect("PartyEffect");

        Add<csGameManager>(manager, g =>
        {
            g.m_SceneManager = scenes;
            g.m_UIManager = ui;
            g.m_AudioManager = audio;
            g.m_ScoreManager = score;
            g.m_SwordManager = swords;
            g.m_MainMenu = mainMenu;
            // These lookups work because Mode adds csGameMode to the very root it returns; if it
            // were added to a child instead, GetComponent here would return null.
            g.m_ClassicMode = scenes.m_ClassicModeObj.GetComponent<csGameMode>();
            g.m_TimeMode = scenes.m_TimeModeObj.GetComponent<csGameMode>();
            g.m_FreeMode = scenes.m_FreeModeObj.GetComponent<csGameMode>();
            g.m_PlayerCenterT = centerEye;
            g.m_SwordCarrier = carrier;
            g.m_Timer = timer;
            g.m_FreezeEffectObj = freeze;
            g.m_DoubleEffectObj = doubleScore;
            g.m_PartyEffectObj = party;
        });
    }

    static void Rig()
    {
        var root = Obj("OVRCameraRig");
        Add<csPlayer>(root);
        // The eye sits 1.6 up from the rig root; the two eye cameras below are its children 0.032
        // to each side, 0.064 apart.
        var eye = Obj("CenterEyeAnchor", root.transform, P(0, 1.6f, 0));
        centerEye = eye.transform;
        Add<Camera>(eye);
        // Stored in static fields of HVRLayoutCore, not on any instance.
        HVRCORE.HVRLayoutCore.m_LeftCamObj = Child<Camera>("LeftEye", centerEye, P(-0.032f, 0, 0)).transform;
        HVRCORE.HVRLayoutCore.m_RightCamObj = Child<Camera>("RightEye", centerEye, P(0.032f, 0, 0)).transform;
        // A solid dark blue clear colour, with a 0.05 near plane and a 200 far plane.
        Add<csCameraManager>(Obj("CameraManager"), c =>
        {
            c.cameraFlags = CameraClearFlags.SolidColor;
            c.cameraColor = new Color(0.05f, 0.05f, 0.1f);
            c.Near = 0.05f;
            c.Far = 200f;
        });
        // These go into LeftHandAnchor and RightHandAnchor imported from Scenes; Decor later reads
        // RightHandAnchor, so it must run after Rig.
        LeftHandAnchor = Obj("LeftHandAnchor", root.transform).transform;
        RightHandAnchor = Obj("RightHandAnchor", root.transform).transform;
        // Children of the anchors, passed later to the sword manager as its hand points.
        leftPoint = Obj("LeftHandPoint", LeftHandAnchor).transform;
        rightPoint = Obj("RightHandPoint", RightHandAnchor).transform;
        // Each pass builds one hand object directly under the rig root, pairing its name with the
        // controller that its csGrabSword is given.
        foreach (var (name, controller) in new[] { ("LeftHand", OVRInput.Controller.LTouch), ("RightHand", OVRInput.Controller.RTouch) })
        {
            var hand = Obj(name, root.transform);
            // A kinematic, gravity-free body lets the trigger sphere report contacts without
            // physics moving the hand; Unity raises trigger events only when one side has a
            // Rigidbody.
            Add<Rigidbody>(hand, r => { r.isKinematic = true; r.useGravity = false; });
            Add<SphereCollider>(hand, c => { c.isTrigger = true; c.radius = 0.05f; });
            var grab = Add<csGrabSword>(hand, g =>
            {
                g.m_GetupSwordAudio = Sound("GetupSwordAudio", hand.transform);
                g.m_PutDownSwordAudio = Sound("PutDownSwordAudio", hand.transform);
                g.m_TouchedAudio = Sound("TouchedAudio", hand.transform);
            });
            // Written through Set by field name; if the name matched no instance field, GetField
            // would return null and the call would throw a NullReferenceException.
            Set(grab, "m_controller", controller);
        }
    }

    /// <summary>A template per object type launched, copied into the pool.</summary>
    static void Pool()
    {
        var pool = Add<csObjectPool>(Obj("ObjectPool"));
        foreach (var type in Launched)
        {
            // Bombs get a separate template with the Bomb tag and no Sliceable; every other type
            // goes through FruitTemplate.
            var go = type == ObjectType.Bomb ? BombTemplate() : FruitTemplate(type);
            // Each entry maps the type to its template and caps it at 60 copies.
            pool.m_ObjectPrefabs.Add(new csObject { m_Type = type, m_Object = go, m_MaxSize = 60 });
        }
    }

    static GameObject FruitTemplate(ObjectType type)
    {
        // The template is named after the type, such as Watermelon, and parented under the
        // inactive Prefabs root.
        var go = Obj(type.ToString(), prefabs);
        go.tag = "WholeFruit";
        Mesh(go);
        Add<Rigidbody>(go);
        // Watermelon and LianPu get radius 0.1; every other fruit gets 0.06.
        Add<SphereCollider>(go, c => c.radius = type == ObjectType.Watermelon || type == ObjectType.LianPu ? 0.1f : 0.06f);
        Add<Sliceable>(go);
        // The three sounds are added as children, with no field of csFruitsInGame holding them.
        Sound("SlicedAudio", go.transform);
        Sound("GroundedAudio", go.transform);
        Sound("LaunchAudio", go.transform);
        Add<csFruitsInGame>(go, f =>
        {
            f.m_Type = type;
            f.m_JuiceEffectObj = Obj("Juice", go.transform, default, false);
            Add<ParticleSystem>(f.m_JuiceEffectObj);
            f.m_SpecialFruitEffct = Obj("SpecialEffect", go.transform);
            Add<ParticleSystem>(f.m_SpecialFruitEffct);
            // The outline is active only for values 11 to 14, Frozen, DoubleScore, Party and
            // Blueberry; Watermelon, 9, and LianPu, 20, fall outside and start with it off.
            f.m_SpecialOutline = Obj("Outline", go.transform, default, type >= ObjectType.Frozen && type <= ObjectType.Blueberry);
            Mesh(f.m_SpecialOutline);
        });
        return go;
    }

    static GameObject BombTemplate()
    {
        var go = Obj("Bomb", prefabs);
        go.tag = "Bomb";
        Add<Rigidbody>(go);
        Add<SphereCollider>(go, c => c.radius = 0.07f);
        Add<csBombInGame>(go, b =>
        {
            b.m_Type = ObjectType.Bomb;
            b.m_BombObj = Obj("BombBody", go.transform);
            Mesh(b.m_BombObj);
            // The fuse starts inactive 0.08 above the body; its AudioSource plays on awake and
            // loops at 0.1 volume, so the sound starts when the fuse object is activated.
            b.m_FuseObj = Obj("Fuse", go.transform, P(0, 0.08f, 0), false);
            b.m_FuseEffect = Add<ParticleSystem>(b.m_FuseObj);
            b.m_FuseAudio = Add<AudioSource>(b.m_FuseObj, a => { a.playOnAwake = true; a.loop = true; a.volume = 0.1f; });
            // The explosion and the melted bomb start inactive beside the visible body.
            b.m_ExplosionObj = Obj("Explosion", go.transform, default, false);
            b.m_ExplosionEffect = Add<ParticleSystem>(b.m_ExplosionObj);
            b.m_ExplosionAudio = Add<AudioSource>(b.m_ExplosionObj);
            Mesh(b.m_ExplosionObj);
            b.m_MeltBombObj = Obj("MeltBomb", go.transform, default, false);
            b.m_MeltBombRenderer = Mesh(b.m_MeltBombObj);
        });
        return go;
    }

    /// <summary>
    /// States are kept in the order given, and callers index them by that order when they attach
    /// behaviours.
    /// </summary>
    static RuntimeAnimatorController Controller(params AnimatorState[] states)
    {
        var c = new RuntimeAnimatorController();
        c.states.AddRange(states);
        return c;
    }

    static AnimatorState State(string name, float length, params AnimatorTransition[] transitions) =>
        new AnimatorState { name = name, length = length, transitions = new List<AnimatorTransition>(transitions) };

    /// <summary>
    /// With no parameter the transition carries parameter null; the value defaults to true.
    /// </summary>
    static AnimatorTransition To(string to, string parameter = null, bool value = true) =>
        new AnimatorTransition { to = to, parameter = parameter, value = value };

    /// <summary>A mode root holding its 8 pipes (launcher, animator and jet effect each) and, in the free mode, the lion.</summary>
    static Transform Mode(string name, SceneType type, float totalTime, bool useLion)
    {
        var root = Obj(name, null, default, false);
        // One slot per pipe; both arrays are filled by index in the loop below and handed to
        // csGameMode.
        var anims = new Animator[8];
        var jets = new ParticleSystem[8];
        // One controller is shared by all eight pipes: a 1 s Idle state and a 0.3 s jet state that
        // leads back to Idle.
        var pipeController = Controller(State("Idle", 1f), State("jet", 0.3f, To("Idle")));
        for (int i = 0; i < 8; i++)
        {
            // Pipes step 0.3 along x from -1.05 at i = 0 to 1.05 at i = 7 (-1.05 + 2.1), so the
            // row is centred on x 0.
            var pipe = Obj("GuanZi" + i, root.transform, P(-1.05f + 0.3f * i, 0.3f, 1.5f));
            Mesh(pipe);
            // Three launch sounds per pipe, named LaunchAudio1 to LaunchAudio3.
            for (int a = 1; a <= 3; a++) Sound("LaunchAudio" + a, pipe.transform);
            // forceMin and forceMax are equal, so the launcher's force range is the single value
            // 300.
            Add<csFruitLauncher>(pipe, l => { l.forceMin = 300f; l.forceMax = 300f; });
            anims[i] = Child<Animator>("Anim", pipe.transform, default, true, a => a.runtimeAnimatorController = pipeController);
            jets[i] = Child<ParticleSystem>("Jet", pipe.transform, P(0, 0.1f, 0));
        }
        var mode = Add<csGameMode>(root, m =>
        {
            m.m_GameMode = type;
            m.m_TotalTime = totalTime;
            m.m_GuanZiAnims = anims;
            m.m_JetEffect = jets;
            m.m_UseLion = useLion;
            // Every mode gets the same pipe fruit list and jet force settings.
            m.m_FruitsInGuanZi = new List<ObjectType> { ObjectType.Apple, ObjectType.Banana, ObjectType.Orange };
            m.m_JetMinXForce = 0.5f;
            m.m_JetMaxXForce = 1.5f;
            m.m_JetMinYForce = 4f;
        });
        // Only the free mode gets a lion and a lion fruit list; its three entries are Apple at 27,
        // Watermelon at 24 and LianPu at 20, in descending time order.
        if (useLion)
        {
            mode.m_Lion = Lion(root.transform);
            mode.LionFruits = new List<LionFruit>
            {
                new LionFruit { m_Time = 27f, m_Type = ObjectType.Apple },
                new LionFruit { m_Time = 24f, m_Type = ObjectType.Watermelon },
                new LionFruit { m_Time = 20f, m_Type = ObjectType.LianPu }
            };
        }
        return root.transform;
    }

    static csLion Lion(Transform modeRoot)
    {
        // The lion stands at z 2.2, behind the pipe row at z 1.5.
        var lion = Obj("Lion", modeRoot, P(0, 1.2f, 2.2f));
        var head = Obj("Head", lion.transform);
        Mesh(head);
        var launchPoint = Obj("LaunchPoint", head.transform, P(0, 0, -0.3f));
        // The direction (0, 0.6, -0.8) has length 1 and points back along -z, tilted up by
        // atan(0.6 / 0.8), about 36.9 degrees.
        launchPoint.transform.rotation = Quaternion.LookRotation(P(0, 0.6f, -0.8f));
        // Idle goes to ShakeHead on BegainLaunch, ShakeHead goes on to Launch with no parameter,
        // and Launch returns to Idle on EndLaunch.
        var controller = Controller(
            State("Idle", 1f, To("ShakeHead", "BegainLaunch")),
            State("ShakeHead", 1f, To("Launch")),
            State("Launch", 0.5f, To("Idle", "EndLaunch")));
        // Index 0 is Idle and index 2 is Launch, by the order passed to Controller above;
        // reordering those states would attach the behaviours to the wrong ones.
        controller.states[0].behaviours = new[] { typeof(LionMove) };
        controller.states[2].behaviours = new[] { typeof(LionLaunch) };
        var anim = Child<Animator>("Anim", lion.transform, default, true, a => a.runtimeAnimatorController = controller);
        // The fly transform is the head, with its y angle held between -20 and 20.
        return Add<csLion>(lion, l =>
        {
            l.m_LaunchPoint = launchPoint.transform;
            l.m_LionAnim = anim;
            l.m_FlyT = head.transform;
            l.m_FlySpeed = 50f;
            l.m_MinAngleYFlyT = -20f;
            l.m_MaxAngleYFlyT = 20f;
            l.Effect1 = Obj("Effect1", head.transform, default, false);
            Add<ParticleSystem>(l.Effect1);
            l.Effect2 = Obj("Effect2", head.transform, default, false);
            Add<ParticleSystem>(l.Effect2);
            l.m_LionJetFruitAudio = Sound("LionJetFruitAudio", lion.transform);
            l.m_LionPrepareAudio = Sound("LionPrepareAudio", lion.transform);
            l.m_Force = 5f;
        });
    }

    /// <summary>A fruit item that a slice clicks, as the menu and the retry items are.</summary>
    static T MenuItem<T>(string name, Transform parent, Vector3 position, SceneType scene, bool active = true) where T : csObjectsInMenu
    {
        // Items are scaled to 0.01 of their size.
        var go = Obj(name, parent, position, active);
        go.transform.localScale = Vector3.one * 0.01f;
        // The trigger starts disabled; fruit items keep it off here, while bomb items turn it on
        // below.
        var collider = Add<SphereCollider>(go, c => { c.radius = 0.06f; c.isTrigger = true; c.enabled = false; });
        // Fruit items are tagged WholeFruit and made sliceable; any other T, such as csBombInMenu,
        // is tagged Bomb instead.
        if (typeof(T) == typeof(csFruitsInMenu))
        {
            go.tag = "WholeFruit";
            Mesh(go);
            Add<Sliceable>(go);
        }
        else
        {
            go.tag = "Bomb";
            collider.enabled = true;
        }
        // m_Scene is the scene the item leads to, such as MainMenu for the exit bomb.
        return Add<T>(go, m => { m.m_Scene = scene; m.m_Audio = Sound("ClickAudio", go.transform); });
    }

    static csMainMenu Menu(Transform root, csUIManager ui)
    {
        // Items sit 0.4 apart at x -0.4, 0 and 0.4, and each label sits 0.15 above its item.
        var classic = MenuItem<csFruitsInMenu>("ClassicItem", root, P(-0.4f, 1.3f, 0.7f), SceneType.ClassicModel);
        var free = MenuItem<csFruitsInMenu>("FreeItem", root, P(0f, 1.3f, 0.7f), SceneType.FreeModel);
        var time = MenuItem<csFruitsInMenu>("TimeItem", root, P(0.4f, 1.3f, 0.7f), SceneType.TimeModel);
        Label("ClassicLabel", root, P(-0.4f, 1.45f, 0.7f), "", "10004");
        Label("FreeLabel", root, P(0f, 1.45f, 0.7f), "", "10005");
        Label("TimeLabel", root, P(0.4f, 1.45f, 0.7f), "", "10006");

        var ranks = Obj("HeroRanks", root, P(-1.2f, 1.5f, 1f));
        Label("Title", ranks.transform, P(0, 0.2f, 0), "", "10007");
        // Three best-score rows, 0.1 apart, below the title at 0.2.
        ui.m_HeroRanks = Add<csHeroRanks>(ranks, h =>
        {
            h.m_ClassicScoreText = Label("ClassicBest", ranks.transform, P(0, 0.1f, 0));
            h.m_FreeScoreText = Label("FreeBest", ranks.transform, P(0, 0, 0));
            h.m_TimeScoreText = Label("TimeBest", ranks.transform, P(0, -0.1f, 0));
        });

        var title = Child<Image>("TitleImage", root, P(0, 1.9f, 1.5f));
        // Both title pieces get one entry per language through Languages.
        Add<csLocalImage>(title.gameObject, l => l.m_SRDataList = Languages<LocalSpriteRenderer>((r, lang, s) => { r.m_Language = lang; r.m_Sprite = s; }));
        var titleArt = Obj("TitleArt", root, P(0, 2.1f, 1.5f));
        Add<csLocalGameObject>(titleArt, l => l.m_SRDataList = Languages<LocalGameObject>((g, lang, s) =>
        {
            g.m_Language = lang;
            // Each language gets its own child of the title art, named after it, such as English.
            g.m_GameObject = Obj(lang.ToString(), titleArt.transform);
            Mesh(g.m_GameObject);
        }));

        return Add<csMainMenu>(root.gameObject, m =>
        {
            m.m_ClassicMenuT = classic.transform;
            m.m_FreeMenuT = free.transform;
            m.m_TimeMenuT = time.transform;
            // These are the trigger colliders MenuItem made, still disabled.
            m.m_ClassicMenuCollider = classic.GetComponent<Collider>();
            m.m_FreeMenuCollider = free.GetComponent<Collider>();
            m.m_TimeMenuCollider = time.GetComponent<Collider>();
        });
    }

    /// <summary>One entry per language, its art a blank placeholder named after the language.</summary>
    static List<T> Languages<T>(System.Action<T, Language, Sprite> fill) where T : new()
    {
        var list = new List<T>();
        // Enum.GetValues returns the values in ascending order, so the list holds English, then
        // Chinese.
        foreach (Language lang in System.Enum.GetValues(typeof(Language)))
        {
            // The new() constraint lets each entry be built blank before fill sets its language
            // and art.
            var entry = new T();
            fill(entry, lang, new Sprite { name = lang.ToString() });
            list.Add(entry);
        }
        return list;
    }

    static void Ui(csUIManager ui)
    {
        var inGame = Obj("InGameUI", null, P(0, 0, 0)).transform;
        ui.m_InGameUIT = inGame;
        ui.m_CenterEyeT = centerEye;
        ui.m_Tips = new List<InGameUITips>();
        foreach (var type in TipTypes)
        {
            var tip = Obj(type + "Tip", prefabs);
            // Deduction shows -10; every other tip shows its type name, such as AddTime.
            var text = Child<TextMesh>("Num", tip.transform, default, true, t => t.text = type == TipsType.Deduction ? "-10" : type.ToString());
            // Only the Combo tip's text gets csLocalTextMesh.
            if (type == TipsType.Combo) Add<csLocalTextMesh>(text.gameObject);
            Add<csComb>(tip, c => { c.m_Type = type; c.m_CombNumText = text; });
            // The list matches TipTypes one to one, type to template.
            ui.m_Tips.Add(new InGameUITips { Type = type, Prefab = tip });
        }

        // The fever renderer starts disabled; its ten children start inactive at zero scale.
        ui.m_ComboFever = Child<SpriteRenderer>("ComboFever", inGame, P(0, 2.2f, 1.8f), true, s => s.enabled = false);
        ui.m_ComboFeversT = new Transform[10];
        for (int i = 0; i < 10; i++)
        {
            var fever = Child<SpriteRenderer>("Fever" + i, ui.m_ComboFever.transform, default, false, s => s.sprite = Blank).transform;
            fever.localScale = Vector3.zero;
            ui.m_ComboFeversT[i] = fever;
        }

        // The three info panels share one position and all start inactive.
        var classic = Obj("ClassicInfo", inGame, P(-0.8f, 2f, 1.5f), false);
        ui.ClassicGameInfoUIObj = classic;
        ui.m_ClassicInfoUI = Add<csClassicInfo>(classic, c =>
        {
            c.m_HPFilledList = new Image[3];
            c.m_HPEmptyFilledList = new Image[3];
            for (int i = 0; i < 3; i++)
            {
                // Three heart slots at x 0, 0.1 and 0.2; each empty slot overlaps its filled one
                // and starts with its renderer off.
                c.m_HPFilledList[i] = Child<Image>("HP" + i, classic.transform, P(0.1f * i, 0.2f, 0), true, m => m.sprite = Blank);
                c.m_HPEmptyFilledList[i] = Child<Image>("HPEmpty" + i, classic.transform, P(0.1f * i, 0.2f, 0), true, m => { m.sprite = Blank; m.enabled = false; });
            }
            c.m_ScoreText = Label("Score", classic.transform, P(0, 0.1f, 0));
            c.m_BestScoreText = Label("Best", classic.transform, P(0, 0, 0));
        });
        var time = Obj("TimeInfo", inGame, P(-0.8f, 2f, 1.5f), false);
        ui.TimeGameInfoUIObj = time;
        ui.m_TimeInfoUI = Add<csTimeInfo>(time, t =>
        {
            t.m_ScoreText = Label("Score", time.transform, P(0, 0.1f, 0));
            t.m_BestScoreText = Label("Best", time.transform, P(0, 0, 0));
            t.m_TimeText = Label("Time", time.transform, P(0, 0.2f, 0));
        });
        var free = Obj("FreeInfo", inGame, P(-0.8f, 2f, 1.5f), false);
        ui.FreeGameInfoUIObj = free;
        ui.m_FreeInfoUI = Add<csFreeInfo>(free, t =>
        {
            t.m_ScoreText = Label("Score", free.transform, P(0, 0.1f, 0));
            t.m_BestScoreText = Label("Best", free.transform, P(0, 0, 0));
            t.m_TimeText = Label("Time", free.transform, P(0, 0.2f, 0));
        });

        GameOver(ui, inGame);

        var pause = Obj("PausePanel", centerEye, P(0, 0, 0.8f));
        // The panel gets a RectTransform 74 wide, handed on as m_ViewAreaRT below.
        pause.AddComponent<RectTransform>().sizeDelta = new Vector2(74f, 0f);
        var buttons = new csButtonDetail[3];
        string[] ids = { "10001", "10002", "10003" };
        for (int i = 0; i < 3; i++)
        {
            // Buttons step down by 0.1: y 0.1, 0 and -0.1.
            var button = Obj("Button" + i, pause.transform, P(0, 0.1f - 0.1f * i, 0));
            buttons[i] = Add<csButtonDetail>(button, b =>
            {
                b.m_SelectedImg = Child<Image>("Selected", button.transform, default, true, m => { m.sprite = Blank; m.enabled = false; });
                b.m_TitleText = Label("Title", button.transform, default, "", ids[i]);
                b.m_TextNormalColor = new Color(1, 1, 1, 0.8f);
                b.m_TextSelectedColor = new Color(1, 0.8f, 0, 1);
            });
        }
        ui.m_PausePanel = Add<csPause>(pause, p =>
        {
            // The canvas group starts at alpha 0.
            p.m_ViewAreaCanvans = Add<CanvasGroup>(pause, g => g.alpha = 0f);
            p.m_ViewAreaRT = (RectTransform)pause.transform;
            p.m_PauseBtn = buttons;
        });
        // The pause tip starts disabled and gets a sprite entry per language.
        ui.m_PauseTips = Child<SpriteRenderer>("PauseTips", centerEye, P(0, 0.3f, 0.8f), true, s => s.enabled = false);
        Add<csLocalSpriteRenderer>(ui.m_PauseTips.gameObject, l => l.m_SRDataList = Languages<LocalSpriteRenderer>((r, lang, s) => { r.m_Language = lang; r.m_Sprite = s; }));
    }

    static void GameOver(csUIManager ui, Transform inGame)
    {
        var board = Obj("GameResult", inGame, P(0, 1.4f, 1f), false);
        ui.GameResultObj = board;
        // The exit item is a bomb item, so its collider is already on; it leads back to MainMenu
        // and starts inactive.
        var exit = MenuItem<csBombInMenu>("ExitBomb", board.transform, P(0.4f, -0.1f, -0.3f), SceneType.MainMenu, false);
        exit.m_BombObj = Obj("BombBody", exit.transform);
        Mesh(exit.m_BombObj);
        exit.m_FuseObj = Obj("Fuse", exit.transform, P(0, 0.08f, 0), false);
        Add<ParticleSystem>(exit.m_FuseObj);
        exit.m_ExplosionObj = Obj("Explosion", exit.transform, default, false);
        Add<ParticleSystem>(exit.m_ExplosionObj);
        Add<AudioSource>(exit.m_ExplosionObj, a => a.playOnAwake = true);
        // m_Collider is the sphere MenuItem added, enabled because the exit is a bomb item.
        exit.m_Collider = exit.GetComponent<Collider>();

        var leaderboard = Obj("Leaderboard", board.transform, P(0, 0.3f, 0));
        // The leaderboard and the title start at zero scale.
        leaderboard.transform.localScale = Vector3.zero;
        var background = Obj("Background", leaderboard.transform);
        background.AddComponent<RectTransform>().sizeDelta = new Vector2(128.5f, 42f);
        Add<Image>(background, i => i.sprite = Blank);
        var grid = Obj("DataGrid", leaderboard.transform);
        var title = Obj("GameOverTitle", board.transform, P(0, 0.5f, 0));
        title.transform.localScale = Vector3.zero;
        Add<TextMesh>(title, t => t.text = "GAME OVER");

        ui.m_GameOverUI = Add<csGameOver>(board, g =>
        {
            g.m_GameOverT = title.transform;
            g.m_ExitT = exit.transform;
            g.m_FuseObj = exit.m_FuseObj;
            // All three retry items share one position, -0.4 on x, and start inactive.
            g.m_ClassicRetryT = MenuItem<csFruitsInMenu>("ClassicRetry", board.transform, P(-0.4f, -0.1f, -0.3f), SceneType.ClassicModel, false).transform;
            g.m_FreeRetryT = MenuItem<csFruitsInMenu>("FreeRetry", board.transform, P(-0.4f, -0.1f, -0.3f), SceneType.FreeModel, false).transform;
            g.m_TimeRetryT = MenuItem<csFruitsInMenu>("TimeRetry", board.transform, P(-0.4f, -0.1f, -0.3f), SceneType.TimeModel, false).transform;
            g.m_LeaderboardRT = leaderboard.transform;
            g.m_BackgroundRT = (RectTransform)background.transform;
            g.m_DataGridCanvas = Add<CanvasGroup>(grid, c => c.alpha = 0f);
            // Seven rank and score rows, 0.08 apart, from y 0.3 down to 0.3 - 0.48 = -0.18 at i =
            // 6.
            g.m_RankText = new Text[7];
            g.m_ScoreText = new Text[7];
            for (int i = 0; i < 7; i++)
            {
                g.m_RankText[i] = Label("Rank" + i, grid.transform, P(-0.15f, 0.3f - 0.08f * i, 0));
                g.m_ScoreText[i] = Label("Score" + i, grid.transform, P(0.15f, 0.3f - 0.08f * i, 0));
            }
            g.m_NormalDataColor = new Color(1, 1, 1, 0.8f);
            g.m_MineDataColor = new Color(1, 0.8f, 0, 1);
            g.m_BestScoreEffect = Child<ParticleSystem>("BestScoreEffect", board.transform);
        });
        // The retry items' colliders turn on with them: the board shows them only when they can be hit.
        foreach (var t in new[] { ui.m_GameOverUI.m_ClassicRetryT, ui.m_GameOverUI.m_FreeRetryT, ui.m_GameOverUI.m_TimeRetryT })
            t.GetComponent<Collider>().enabled = true;
    }

    static void Audio(csAudioManager audio, Transform parent)
    {
        // Menu music plays at 0.1 volume.
        audio.m_MenuBGMusic = Sound("MenuBGMusic", parent, true);
        audio.m_MenuBGMusic.volume = 0.1f;
        audio.m_StartGameAudio = Sound("StartGameAudio", parent);
        audio.m_EndGameAudio = Sound("EndGameAudio", parent);
        audio.m_EndGameMenuAudio = Sound("EndGameMenuAudio", parent);
        audio.m_ScrollOpenAudio = Sound("ScrollOpenAudio", parent);
        audio.m_Last5SAudio = Sound("Last5SAudio", parent);
        audio.m_NewRecordAudio = Sound("NewRecordAudio", parent);
        audio.m_PercussionAudio = Sound("PercussionAudio", parent);
        // Percussion and the end-menu sound loop.
        audio.m_PercussionAudio.loop = true;
        audio.m_EndGameMenuAudio.loop = true;
        audio.m_ComboAudios = new AudioSource[7];
        // ComboAudio1 to ComboAudio7 land at indexes 0 to 6, one below their names.
        for (int i = 0; i < 7; i++) audio.m_ComboAudios[i] = Sound("ComboAudio" + (i + 1), parent);
    }

    /// <summary>The five swords, the rack of five areas, and each hand's blade colliders.</summary>
    static GameObject Swords(csSwordManager manager)
    {
        manager.m_LeftHandPointT = leftPoint;
        manager.m_RightHandPointT = rightPoint;
        // The sword pool is inactive and 5 below the origin.
        manager.m_SwordPoolT = Obj("SwordPool", null, P(0, -5f, 0), false).transform;
        manager.m_LeftHandColliders = HandColliders("LeftHandColliders");
        manager.m_RightHandColliders = HandColliders("RightHandColliders");
        // Swords absent from the dictionary, Normal0 and Normal1, get skill 0 through
        // TryGetValue's fallback.
        var skills = new Dictionary<Sword, float> { { Sword.Freeze, 10f }, { Sword.Combo, 30f }, { Sword.Lucky, 30f } };
        manager.m_Swords = new csSword[5];
        for (int i = 0; i < 5; i++)
            manager.m_Swords[i] = SwordObject((Sword)(i + 1), manager.m_SwordPoolT, skills.TryGetValue((Sword)(i + 1), out var s) ? s : 0f);

        var carrier = Obj("SwordCarrier", null, P(0, 0.6f, 0.4f));
        // States[1], unlock, carries the Unlock behaviour and leads to Open.
        var lockController = Controller(State("Locked", 1f), State("unlock", 1f, To("Open")), State("Open", 1f));
        lockController.states[1].behaviours = new[] { typeof(Unlock) };
        manager.m_SwordAreas = new csSwordArea[5];
        for (int i = 0; i < 5; i++)
        {
            // Rack areas step 0.3 from x -0.6 to 0.6.
            var area = Obj("SwordArea" + i, carrier.transform, P(-0.6f + 0.3f * i, 0, 0));
            area.tag = "EquipSword";
            Add<BoxCollider>(area, b => { b.isTrigger = true; b.size = P(0.2f, 0.3f, 0.2f); });
            // A fresh copy per pass: C# keeps one i for the whole for loop, so a lambda run after
            // the loop would read 5 from i, while index keeps this pass's value.
            int index = i;
            manager.m_SwordAreas[i] = Add<csSwordArea>(area, a =>
            {
                a.m_Index = index;
                a.m_NonEquipObj = Obj("Sword", area.transform);
                Mesh(a.m_NonEquipObj);
                a.m_EquipObj = Obj("Empty", area.transform);
                Mesh(a.m_EquipObj);
                a.m_LockObj = Child<Animator>("Lock", area.transform, P(0, 0, -0.1f), true, l => l.runtimeAnimatorController = lockController);
                Mesh(a.m_LockObj.gameObject);
                // Both selection renderers start inactive.
                a.m_SelectDaoBinObj = Child<MeshRenderer>("SelectDaoBin", area.transform, default, false);
                a.m_SelectDaoRenObj = Child<MeshRenderer>("SelectDaoRen", area.transform, default, false);
                a.m_DaoBinRenderer = a.m_NonEquipObj.GetComponent<MeshRenderer>();
                a.m_DaoRenRenderer = a.m_NonEquipObj.GetComponent<MeshRenderer>();
            });
        }
        return carrier;
    }

    static List<csSwordCollider> HandColliders(string name)
    {
        var holder = Obj(name).transform;
        var list = new List<csSwordCollider>();
        // Two colliders per hand, both disabled at first.
        for (int i = 0; i < 2; i++)
        {
            var go = Obj("Collider" + i, holder);
            Add<Rigidbody>(go, r => { r.isKinematic = true; r.useGravity = false; });
            // The first is the blade's trigger, the second the physical collider that sliced fruit ignores.
            bool trigger = i == 0;
            Add<BoxCollider>(go, b => { b.isTrigger = trigger; b.size = P(0.04f, 0.06f, 0.9f); b.enabled = false; });
            list.Add(Add<csSwordCollider>(go));
        }
        return list;
    }

    static csSword SwordObject(Sword name, Transform pool, float skill)
    {
        var go = Obj(name.ToString(), pool);
        Add<csSwordSwearCollider>(go);
        // The handle sits at 0.05, the blade at 0.5 and the tip at 0.9 along z.
        var bin = Child<MeshRenderer>("DaoBin", go.transform, P(0, 0, 0.05f));
        var ren = Child<MeshRenderer>("DaoRen", go.transform, P(0, 0, 0.5f));
        var tip = Obj("Tip", go.transform, P(0, 0, 0.9f)).transform;
        var sword = Add<csSword>(go, s =>
        {
            s.m_SwordName = name;
            s.m_SkillParameter = skill;
            s.m_StartPoint = Obj("StartPoint", go.transform).transform;
            s.m_CenterPoint = Obj("CenterPoint", go.transform, P(0, 0, 0.45f)).transform;
            s.m_SwordColliderPointT = Obj("ColliderPoint", go.transform, P(0, 0, 0.45f)).transform;
            // The three points are not on one line (two on the blade axis at 0.1 and 0.8, one 0.1
            // above it at 0.45), so together they fix a single plane containing the blade.
            s.planeDefiner1 = Obj("PlaneDefiner1", go.transform, P(0, 0, 0.1f)).transform;
            s.planeDefiner2 = Obj("PlaneDefiner2", go.transform, P(0, 0, 0.8f)).transform;
            s.planeDefiner3 = Obj("PlaneDefiner3", go.transform, P(0, 0.1f, 0.45f)).transform;
            s.m_ImpactFruitAudio = Sound("ImpactFruitAudio", go.transform);
            s.m_ImpactBombAudio = Sound("ImpactBombAudio", go.transform);
            s.m_ImpaleFruitAudio = Sound("ImpaleFruitAudio", go.transform);
            s.m_SwhooshAudio = Sound("SwhooshAudio", go.transform);
            s.m_SwordTrail = Child<MeleeWeaponTrail>("Trail", go.transform, P(0, 0, 0.5f));
            s.m_DaoBinRenderer = bin;
            s.m_DaoRenRenderer = ren;
            s.ren = ren.gameObject;
        });

        var colliders = Obj("Colliders", go.transform).transform;
        // Builds one box collider child under Colliders.
        GameObject Blade(string child, bool trigger, Vector3 center, Vector3 size, bool active)
        {
            var c = Obj(child, colliders, default, active);
            Add<BoxCollider>(c, b => { b.isTrigger = trigger; b.center = center; b.size = size; });
            return c;
        }
        // Of the three colliders only the flick collider starts active; slice and impale start
        // off.
        var slice = Blade("SliceCollider", true, P(0, 0, 0.5f), P(0.02f, 0.05f, 0.8f), false);
        Add<csSwordSliceCollider>(slice, c => { c.m_Sword = sword; c.planeDefiner1 = sword.planeDefiner1; c.planeDefiner2 = sword.planeDefiner2; c.planeDefiner3 = sword.planeDefiner3; });
        var flick = Blade("FlickCollider", false, P(0, 0, 0.5f), P(0.02f, 0.05f, 0.8f), true);
        Add<csSwordFlickCollider>(flick, c => c.m_Sword = sword);
        // The impale trigger is a small box near the tip, centred at 0.85.
        var impale = Blade("ImpaleCollider", true, P(0, 0, 0.85f), P(0.04f, 0.04f, 0.1f), false);
        Add<csSwordImpaleCollider>(impale, c => c.m_Sword = sword);
        // The manager holds all three colliders and the tip point.
        Add<csSwordColliderManager>(colliders.gameObject, m =>
        {
            m.m_SliceCollider = slice;
            m.m_FlickCollider = flick;
            m.m_ImpaleCollider = impale;
            m.m_PointT = tip;
        });
        return sword;
    }

    static void Decor()
    {
        var halo = Obj("MenuHalo", null, P(0, 2.4f, 2f));
        Mesh(halo);
        // The halo spins at 90 and the spinner turns by (0, 45, 0).
        Add<VFX_Rotate>(halo, v => v.rotationSpeed = 90f);
        var spinner = Obj("MenuSpinner", null, P(1.2f, 1.5f, 1.5f));
        Mesh(spinner);
        Add<RotateObject>(spinner, r => r.rotation = P(0, 45f, 0));
        var controllerModel = Obj("ControllerModel", null, P(0.6f, 1.2f, 0.6f));
        Mesh(controllerModel);
        var neo = Obj("NeoModel", controllerModel.transform);
        Mesh(neo);
        // FollowRightHand takes the anchor Rig made, so Decor must run after Rig.
        Add<FollowRightHand>(controllerModel, f => { f.Goblin = RightHandAnchor; f.Neo = neo.transform; });
    }
}
