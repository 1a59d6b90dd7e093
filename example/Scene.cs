/*
 * Builds the scene graph by hand: Load hands Build to EngineHost under the scene's name and loads
 * it, and Build creates every object, sets each manager's fields and lists of game data, and
 * parents the UI under a RectTransform canvas. Make creates children and gives them a
 * RectTransform whenever the parent has one. Fill then creates a named child or a blank asset for
 * each engine-typed field still left null. Fields are always set by hand before Fill runs on that
 * component, because Fill keeps any field that already holds a value. The art is made of blank
 * sprites whose names come from the data, so Show and Format print those names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SpaceFarm;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene as the scene file would hold it: its objects, their components, the wired
/// fields and the inspector's game data. Missing art is blank sprites named after what they show.
/// </summary>
public static class Scene
{
    /// <summary>
    /// One name is used both to register the scene and to load it, and it is the name
    /// GetActiveScene reports.
    /// </summary>
    public const string Name = "SpaceFarm";

    /// <summary>
    /// Registers the scene with the engine and loads it, as Unity does when the game starts.
    /// </summary>
    public static void Load()
    {
        // Build is passed as a delegate rather than called, so reloading the scene builds the
        // objects anew. The scene must be added before LoadScene can find it by name.
        EngineHost.AddScene(Name, Build);
        EngineHost.LoadScene(Name);
    }

    public static void Build()
    {
        // A root object with a plain Transform, since its parent is null.
        new GameObject("Main", typeof(Main));

        // A world object, so a click on it goes through the camera in MoveTo.
        var background = new GameObject("Background", typeof(SpriteRenderer));
        background.transform.position = new Vector3(0, 1.5f, 0);
        var camera = new GameObject("Camera", typeof(Camera), typeof(CameraController)).GetComponent<CameraController>();
        // The camera's references are wired to objects made just above. The numbers below are the
        // component's settings data.
        camera.ControlCamera = camera.GetComponent<Camera>();
        camera.Background = background;
        camera.CameraSize = new Vector2(3, 6);
        camera.sizeChangeValue = 1;
        camera.OriginPos = new Vector3(0, 0, -10);
        camera.KeyboardMoveSpeed = 5;
        camera.MouseMoveSpeed = 0.1f;
        camera.LeftRight = new Vector2(-4, 4);
        camera.UpDown = new Vector2(3, -3);

        var prefabs = new GameObject("Prefabs");
        // Every prefab is built under this inactive root, so it is inactive in the hierarchy.
        // "texts" skips it and "show" marks it "(inactive)".
        prefabs.SetActive(false);
        // The Canvas has a RectTransform, so everything Make puts under it is a UI object whose
        // position MoveTo takes as a screen point.
        var canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        var gameUI = Make("GameUI", canvas);

        // The null parent makes GameManager a root world object, and its Fill later puts generated
        // children under its own transform.
        var game = Make<GameManager>("GameManager", null);
        game.CubePrefab = CubePrefab(prefabs.transform);
        game.XYValue = new Vector2(1, 0.5f);
        game.XGroundSize = new Vector2Int(0, 3);
        game.YGroundSize = new Vector2Int(0, 3);
        game.DayDuration = 10;
        game.SpeedText = Make<Text>("SpeedText", gameUI.transform);
        game.Speedx1Go = Make("Speedx1", gameUI.transform);
        game.Speedx2Go = Make("Speedx2", gameUI.transform);
        game.FakeShovel = Make("FakeShovel", canvas);
        // Each entry's sprites are named after the entry, such as "MudA.Icon" and "MudA.Forward0".
        game.Mud = new List<MudProperty>
        {
            new MudProperty { Name = "MudA", Type = MudType.A, ItemIcon = Art("MudA.Icon"), Mud = Art("MudA.Mud"), ForwardMud = Frames("MudA.Forward", 2), BackMud = Frames("MudA.Back", 2), MudPrice = 10 },
            new MudProperty { Name = "MudB", Type = MudType.B, ItemIcon = Art("MudB.Icon"), Mud = Art("MudB.Mud"), ForwardMud = Frames("MudB.Forward", 2), BackMud = Frames("MudB.Back", 2), MudPrice = 15 },
        };
        game.Plante = new List<PlanteProperty>
        {
            Plant("Bean", true, 0, 20, 0, 50, 5, 3, 4),
            Plant("Carrot", false, 0, -50, 0, 30, 8, 5, 3),
            Plant("Pumpkin", false, 0, 0, -50, 0, 12, 8, 2),
        };
        game.Building = new List<BuildingProperty>
        {
            new BuildingProperty { Name = "Umbrella", Type = BuildingType.ProtectRain, ItemIcon = Art("Umbrella.Icon"), CreateSprites = Frames("Umbrella.Create", 3), WorkSprites = Frames("Umbrella.Work", 2), BuildingPrice = 20, BuildingTime = 30 },
            new BuildingProperty { Name = "Heater", Type = BuildingType.ProtectSnow, ItemIcon = Art("Heater.Icon"), CreateSprites = Frames("Heater.Create", 3), WorkSprites = Frames("Heater.Work", 2), BuildingPrice = 25, BuildingTime = 30 },
        };
        game.SmokeSprites = Frames("Smoke", 3);
        // Fill runs only after all the hand-set fields above, so it only fills what is still null.
        Fill(game);

        var backpack = Make<BackpackManager>("BackpackManager", canvas);
        backpack.MoneyText = Make<Text>("MoneyText", gameUI.transform);
        backpack.MoneyUpParent = Make("MoneyUpParent", gameUI.transform).transform;
        backpack.MoneyUpPrefab = MoneyUpPrefab(prefabs.transform);
        backpack.StartMoney = 100;
        // The item names match entries defined in GameManager's lists above: MudA, Bean and
        // Umbrella.
        backpack.StartItems = new List<ItemInfo>
        {
            new ItemInfo { Type = ItemType.Mud, ItemName = "MudA", ItemCount = 3 },
            new ItemInfo { Type = ItemType.Plante, ItemName = "Bean", ItemCount = 2 },
            new ItemInfo { Type = ItemType.Building, ItemName = "Umbrella", ItemCount = 1 },
        };

        var ui = Make<UIManager>("UIManager", canvas);
        ui.RainGO = Weather("Rain", true);
        ui.SnowGO = Weather("Snow", false);
        ui.WeatherImage = Make<Image>("WeatherImage", gameUI.transform);
        ui.WeatherText = Make<Text>("WeatherText", gameUI.transform);
        ui.DayText = Make<Text>("DayText", gameUI.transform);
        ui.ChangePosY = new Vector2(80, -80);
        ui.Speed = 2;
        var shop = Make<ShopUI>("Shop", canvas);
        // The shop is made inactive and assigned to ui.ShopGO before Fill(ui) runs, so Fill
        // doesn't create a separate ShopGO child.
        shop.gameObject.SetActive(false);
        ui.ShopGO = shop.gameObject;
        Fill(ui);

        // The shop's fields are filled after Fill(ui), which touches only UIManager's own fields.
        shop.SlotPrefab = ShopGoodsPrefab(prefabs.transform);
        shop.SlotParent = Make("SlotParent", shop.transform).transform;
        // The object name "InputField" gives the "type" command the path "Canvas/Shop/InputField".
        shop.inputField = Make<InputField>("InputField", shop.transform);
        shop.Offset = new Vector3(200, 0, 0);
        shop.InfoGO = Make("InfoGO", shop.transform);
        shop.ItemName = Make<Text>("ItemName", shop.InfoGO.transform);
        Fill(shop);

        var bottomGO = Make("GameBottom", canvas);
        // The bar is made as a plain object first because DialogueManager also needs it as
        // GameBottomGO.
        var bottom = bottomGO.AddComponent<BottomUI>();
        bottom.ChangeTime = 0.2f;
        bottom.PageUpButton = Button("PageUpButton", bottomGO.transform);
        bottom.PageDownButton = Button("PageDownButton", bottomGO.transform);
        // The onClick listeners are wired here, and Player's click runs them when the button is
        // released on.
        bottom.PageUpButton.button.onClick.AddListener(bottom.PageUp);
        bottom.PageDownButton.button.onClick.AddListener(bottom.PageDown);
        // Creates Slot0 to Slot5 after the two page buttons, so "Canvas/GameBottom/2" reaches
        // Slot0, the same as "Canvas/GameBottom/Slot0".
        bottom.SelectItems = Enumerable.Range(0, 6).Select(i => ItemSlot<BottomItemSelect>("Slot" + i, bottomGO.transform)).ToList();
        Fill(bottom);

        var missions = Make<MissionManager>("MissionManager", canvas);
        missions.MissionGO = Make("MissionPanel", gameUI.transform);
        // The panel starts hidden. Its children are still found by path, but "show" marks them
        // "(inactive)".
        missions.MissionGO.SetActive(false);
        missions.CompleteButton = Button("CompleteButton", missions.MissionGO.transform);
        missions.CompleteButton.button.onClick.AddListener(missions.CompleteMission);
        missions.MissionView1 = MissionView("MissionView1", missions.MissionGO.transform);
        missions.MissionView2 = MissionView("MissionView2", missions.MissionGO.transform);
        missions.MissionView3 = MissionView("MissionView3", missions.MissionGO.transform);
        missions.MissionCountText = Make<Text>("MissionCountText", gameUI.transform);
        // The parent is a UI object, so this object gets a RectTransform before its
        // MissionBubbleBreath.
        missions.NewMissionGO = Make("NewMissionBubble", gameUI.transform, typeof(MissionBubbleBreath));
        missions.NewMissionGO.GetComponent<MissionBubbleBreath>().BreathTime = 1;
        Make<LuaMissionBubbleBreath>("LuaBubble", missions.NewMissionGO.transform).BreathTime = 1;
        // Three mission groups. The last fills its unused aims with a bare MissionAim, whose
        // fields keep their defaults instead of the UseAim = true that Aim sets.
        missions.Missions = new List<MissionGroup>
        {
            new MissionGroup
            {
                // An empty target name is passed through unchanged, like the "" in the second and
                // third groups.
                Aim1 = Aim(AimType.MudInGame, "铺两块土", "", 2),
                Aim2 = Aim(AimType.PlanteInGame, "种下一株豆子", "Bean", 1),
                Aim3 = Aim(AimType.HarvestPlante, "收获一次豆子", "Bean", 1),
                BonusMoney = 30,
                UseDialogue = true,
                CompleteDialogue = Talk(new[] { "Carrot", "Pumpkin" }, new[] { "MudB" }, new[] { "Heater" }, (WhoSaid.FatGuy, "干得好！商店上了新货。")),
            },
            new MissionGroup
            {
                Aim1 = Aim(AimType.OwnMud, "拥有两块乙土", "MudB", 2),
                Aim2 = Aim(AimType.OwnPlante, "拥有三颗种子", "", 3),
                Aim3 = Aim(AimType.OwnBuilding, "拥有一台暖炉", "Heater", 1),
                BonusMoney = 40,
            },
            new MissionGroup
            {
                Aim1 = Aim(AimType.HandInMoney, "上交一百块", "", 100),
                Aim2 = new MissionAim(),
                Aim3 = new MissionAim(),
                BonusMoney = 150,
            },
        };
        // Fields left null on MissionManager get children under the mission panel rather than
        // under the manager.
        Fill(missions, missions.MissionGO.transform);

        var dialogue = Make<DialogueManager>("DialogueManager", canvas);
        dialogue.AllUIGO = gameUI;
        dialogue.GameBottomGO = bottomGO;
        dialogue.DialogueGO = Make("Dialogue", canvas);
        dialogue.DialogueGO.SetActive(false);
        dialogue.DialogueText = Make<Text>("DialogueText", dialogue.DialogueGO.transform);
        // The component's data value.
        dialogue.countPerSec = 20;
        dialogue.NowDialogues = new List<Dialogue>
        {
            Talk(new[] { "Bean" }, new[] { "MudA" }, new string[0], (WhoSaid.Thoughtless, "欢迎来到太空农场。"), (WhoSaid.FatGuy, "先铺土，再种豆子。")),
            Talk(new string[0], new string[0], new[] { "Umbrella" }, (WhoSaid.ThinGuy, "下溶酸的时候记得撑伞。"), (WhoSaid.Unhappy, "别让庄稼死了。")),
        };
        // Generated children go into the dialogue box, so they show and hide along with it.
        Fill(dialogue, dialogue.DialogueGO.transform);

        var info = Make<CubeInfoViewUI>("CubeInfo", canvas);
        var luaInfo = Make<LuaGridInfoViewUI>("LuaCubeInfo", canvas);
        info.MoveRect = (RectTransform)Make("MoveRect", info.transform).transform;
        luaInfo.MoveRect = (RectTransform)Make("MoveRect", luaInfo.transform).transform;
        // The chained assignments give both views the same values.
        info.ValueRange = luaInfo.ValueRange = new Vector2(10, 200);
        info.RightOffset = luaInfo.RightOffset = new Vector3(150, 0, 0);
        info.LeftOffset = luaInfo.LeftOffset = new Vector3(-150, 0, 0);
        // Each view's missing parts go under its own MoveRect.
        Fill(info, info.MoveRect);
        Fill(luaInfo, luaInfo.MoveRect);

        var follow = Make<FollowMouseGO>("FollowMouse", canvas);
        follow.LeftMouseDownGO = Make("LeftMouseDown", follow.transform);
        follow.LeftMouseDownText = Make<Text>("LeftMouseDownText", follow.LeftMouseDownGO.transform);
        follow.RightMouseDownGO = Make("RightMouseDown", follow.transform);
        follow.RightMouseDownText = Make<Text>("RightMouseDownText", follow.RightMouseDownGO.transform);
        Fill(follow);

        var title = Make<StartAnimText>("StartAnim", canvas);
        title.BeforeBlackTime = 0.5f;
        title.BlackTime = 1;
        title.AfterBlackTime = 0.5f;
        title.AppearTime = 1;
        title.WaitingTime = 1;
        title.UpTime = 1;
        title.UpPos = new Vector3(0, 200, 0);
        Fill(title);

        // Image and Button come before LuaButtonUI in the component list, and the references are
        // wired before Fill so that Fill keeps them.
        var luaButton = Make<LuaButtonUI>("LuaButton", canvas, typeof(Image), typeof(Button));
        luaButton.image = luaButton.GetComponent<Image>();
        luaButton.button = luaButton.GetComponent<Button>();
        Fill(luaButton);
        // The return value isn't needed, because the slot stays in the scene as a child of the
        // Canvas.
        ItemSlot<LuaBottomItemSelect>("LuaBottomSlot", canvas);
    }

    static GameObject CubePrefab(Transform prefabs)
    {
        // The cube is built under the inactive Prefabs root with a plain Transform, because that
        // root has no RectTransform.
        var cube = Make<Cube>("Cube", prefabs);
        cube.PlanteOutlineGO = Make("PlanteOutlineGO", cube.transform);
        cube.PlanteOutlineSprites = new List<SpriteRenderer> { Make<SpriteRenderer>("PlanteOutline", cube.PlanteOutlineGO.transform) };
        cube.BuildingOutlineGO = Make("BuildingOutlineGO", cube.transform);
        cube.BuildingOutlineSprites = new List<SpriteRenderer> { Make<SpriteRenderer>("BuildingOutline", cube.BuildingOutlineGO.transform) };
        cube.ShadowSprites = Frames("Shadow", 2);
        cube.WeedSprites = Frames("Weed", 2);
        // Fill comes before the collider line, since CubeCollider is not assigned by hand here.
        Fill(cube);
        // A diamond that fits the grid's XYValue, so neighbouring cubes meet at its edges.
        cube.CubeCollider.points = new[] { new Vector2(0, 0.5f), new Vector2(1, 0), new Vector2(0, -0.5f), new Vector2(-1, 0) };
        return cube.gameObject;
    }

    static GameObject MoneyUpPrefab(Transform prefabs)
    {
        // The RectTransform is asked for explicitly because the Prefabs root isn't a UI object,
        // and the cast to rect on the next line relies on it.
        var moneyUp = Make<MoneyUp>("MoneyUp", prefabs, typeof(RectTransform));
        moneyUp.rect = (RectTransform)moneyUp.transform;
        moneyUp.EndPos = new Vector3(0, 60, 0);
        moneyUp.LerpTime = 1;
        Fill(moneyUp);
        return moneyUp.gameObject;
    }

    static GameObject ShopGoodsPrefab(Transform prefabs)
    {
        var slot = Make<ShopGoods>("ShopGoods", prefabs, typeof(RectTransform));
        // The slot already has a RectTransform, so Make gives the mark one too.
        var mark = Make<GoodsSelectActive>("SelectMark", slot.transform);
        mark.Speed = 2;
        mark.SmallAndBig = new Vector2(0.9f, 1.1f);
        var luaMark = Make<LuaGoodsSelectActive>("LuaSelectMark", mark.transform);
        luaMark.Speed = 2;
        luaMark.SmallAndBig = new Vector2(0.9f, 1.1f);
        slot.SelectMark = mark.gameObject;
        Fill(slot);
        return slot.gameObject;
    }

    /// <summary>
    /// A root weather object, inactive until UIManager shows it. Only rain gets the RainPoint pair.
    /// Both kinds get a falling pair named after the weather, such as "RainDown" and "LuaRainDown",
    /// with frames Rain0 to Rain2.
    /// </summary>
    static GameObject Weather(string name, bool rain)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        if (rain)
        {
            var point = Make<RainPoint>("RainPoint", root.transform, typeof(SpriteRenderer));
            point.RainPointRenderer = point.GetComponent<SpriteRenderer>();
            point.RainAnim = Frames("RainPoint", 4);
            point.OffsetSize = 2;
            var luaPoint = Make<LuaRainPoint>("LuaRainPoint", root.transform, typeof(SpriteRenderer));
            luaPoint.RainPointRenderer = luaPoint.GetComponent<SpriteRenderer>();
            luaPoint.RainAnim = Frames("RainPoint", 4);
            luaPoint.OffsetSize = 2;
        }
        var down = Make<WeatherDown>(name + "Down", root.transform, typeof(SpriteRenderer));
        down.RainDownRenderer = down.GetComponent<SpriteRenderer>();
        down.FramePerSec = 10;
        down.WeatherAnim = Frames(name, 3);
        var luaDown = Make<LuaWeatherDown>("Lua" + name + "Down", root.transform, typeof(SpriteRenderer));
        luaDown.RainDownRenderer = luaDown.GetComponent<SpriteRenderer>();
        luaDown.FramePerSec = 10;
        luaDown.WeatherAnim = Frames(name, 3);
        return root;
    }

    static Mission MissionView(string name, Transform parent)
    {
        var view = Make<Mission>(name, parent);
        view.GO = Make("GO", view.transform);
        // Fields the view leaves null are filled under its GO child.
        return Fill(view, view.GO.transform);
    }

    /// <summary>
    /// A bottom bar slot, with its own Image and its item name under the info popup.
    /// </summary>
    static T ItemSlot<T>(string name, Transform parent) where T : Component
    {
        // T must declare public fields named InfoGO and InfoText. They are set through reflection
        // because the generic T doesn't expose them.
        var slot = Make<T>(name, parent, typeof(Image));
        var infoGO = Make("InfoGO", slot.transform);
        slot.GetType().GetField("InfoGO").SetValue(slot, infoGO);
        slot.GetType().GetField("InfoText").SetValue(slot, Make<Text>("InfoText", infoGO.transform));
        return Fill(slot);
    }

    static ButtonUI Button(string name, Transform parent)
    {
        // Under the bottom bar, the button's components come in the order RectTransform, Image,
        // Button and then ButtonUI.
        var button = Make<ButtonUI>(name, parent, typeof(Image), typeof(Button));
        button.image = button.GetComponent<Image>();
        button.button = button.GetComponent<Button>();
        return Fill(button);
    }

    /// <summary>
    /// The growth times and maximums are fixed for every plant, and the rest is taken from the
    /// arguments. Plant("Bean", true, 0, 20, 0, 50, 5, 3, 4) gives CanLoop true, WeatherRain 20,
    /// SeedProbability 50, PlantePrice 5, SingleMoney 3 and BaseOutput 4.
    /// </summary>
    static PlanteProperty Plant(string name, bool loop, float sun, float rain, float snow, int seedProbability, int price, int singleMoney, int baseOutput)
    {
        return new PlanteProperty
        {
            Name = name, ItemIcon = Art(name + ".Icon"), Seed = Frames(name + ".Seed", 2), Grown = Frames(name + ".Grown", 2), Mature = Frames(name + ".Mature", 2),
            CanLoop = loop, SeedTimeA = 2, SeedTimeB = 3, GrownTimeA = 4, GrownTimeB = 6, WeatherSun = sun, WeatherRain = rain, WeatherSnow = snow,
            MaxA = 100, MaxB = 80, SeedProbability = seedProbability, PlantePrice = price, SingleMoney = singleMoney, BaseOutput = baseOutput,
        };
    }

    static MissionAim Aim(AimType type, string text, string target, int need)
    {
        // Every aim made here is switched on, unlike a bare new MissionAim().
        return new MissionAim { UseAim = true, aimType = type, AimInfoText = text, TargetName = target, NeedCount = need };
    }

    static Dialogue Talk(string[] plantes, string[] muds, string[] buildings, params (WhoSaid who, string what)[] lines)
    {
        return new Dialogue
        {
            dialogueInfos = lines.Select(l => new DialogueInfo { whoSaid = l.who, sayWhat = l.what }).ToList(),
            UnlockPlante = plantes.ToList(), UnlockMud = muds.ToList(), UnlockBuilding = buildings.ToList(),
        };
    }

    static Sprite Art(string name)
    {
        // The sprite carries only a name, which is what Format prints for it.
        return new Sprite { name = name };
    }

    static List<Sprite> Frames(string name, int count)
    {
        // The numbers start at zero: ("Smoke", 3) gives Smoke0, Smoke1 and Smoke2.
        return Enumerable.Range(0, count).Select(i => Art(name + i)).ToList();
    }

    /// <summary>
    /// A child object; under a UI object it is a UI object too.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        if (parent is RectTransform)
        {
            // The RectTransform is put first, so the new object's transform is a RectTransform,
            // and the UI status passes down the whole subtree.
            components = components.Prepend(typeof(RectTransform)).ToArray();
        }
        var go = new GameObject(name, components);
        // A null parent leaves the object at the root of the scene.
        go.transform.SetParent(parent);
        return go;
    }

    static T Make<T>(string name, Transform parent, params Type[] components) where T : Component
    {
        // T is added last, after any extra components the caller asks for, and the T component is
        // what is returned.
        return Make(name, parent, components.Append(typeof(T)).ToArray()).GetComponent<T>();
    }

    /// <summary>
    /// Gives each still-unset field for an engine object its own child object (under parent, or
    /// else the component's own) and each unset sprite, texture or clip a blank one named after
    /// the field. Fields for the game's own components are set by hand.
    /// </summary>
    static T Fill<T>(T component, Transform parent = null) where T : Component
    {
        // With no parent given, generated children go under the component's own object.
        parent = parent ?? component.transform;
        foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var type = field.FieldType;
            // Any field that is already set is kept, which is why the Build code assigns by hand
            // before calling Fill.
            if (field.GetValue(component) != null)
            {
                continue;
            }
            if (type == typeof(GameObject))
            {
                field.SetValue(component, Make(field.Name, parent));
            }
            else if (typeof(Transform).IsAssignableFrom(type))
            {
                // The child gets a RectTransform, so a field typed as either Transform or
                // RectTransform receives a RectTransform.
                field.SetValue(component, Make(field.Name, parent, typeof(RectTransform)).transform);
            }
            else if (typeof(Component).IsAssignableFrom(type) && type.Namespace.StartsWith("UnityEngine"))
            {
                field.SetValue(component, Make(field.Name, parent, type).GetComponent(type));
            }
            else if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
            {
                // Assets such as Sprite or AudioClip are created directly and named after the
                // field, for example "ItemIcon".
                var art = (UnityEngine.Object)Activator.CreateInstance(type);
                art.name = field.Name;
                field.SetValue(component, art);
            }
        }
        return component;
    }
}
