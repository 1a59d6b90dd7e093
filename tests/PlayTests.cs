/*
 * Plays the farm the way a player does, through the scene's commands, and checks the state each
 * step leaves behind. Each test builds its own Game, which reloads the scene, seeds the random
 * generator and, by default, skips the opening dialogue. The tests cover the opening dialogue and
 * the shop, the bottom bar, placing, growth, health and weather. They also cover harvest, the
 * shovel, building wear, days, missions and the money float-up. Some steps change the backpack or
 * the property tables directly to set up a case, and the expected numbers follow from the starting
 * money and items.
 */
using System.Linq;
using SpaceFarm;
using UnityEngine;
using Xunit;

/// <summary>
/// The opening dialogues, the shop, the bottom bar, placing, growth,
/// harvest, the shovel, buildings, days and weather, missions and money, played as the player
/// plays them.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// These are expression-bodied, so every use reads Instance again and reaches the manager of
    /// the scene the current Game loaded.
    /// </summary>
    static GameManager Manager => GameManager.Instance;
    static BackpackManager Backpack => BackpackManager.Instance;

    [Fact]
    public void QueuedDialoguesPlayInOrderLineByLineAndUnlockWhenFinished()
    {
        // The opening is not skipped here, so the test can watch it.
        var game = new Game(skipOpening: false);
        var dialogue = DialogueManager.Instance;
        // At 4.7 seconds the first line is still typing. The game UI is hidden, and DeltaTime is
        // 0, so the game clock stands still during the dialogue.
        game.Play("wait 4.7");
        Assert.True(dialogue.DialogueGO.activeSelf);
        Assert.False(dialogue.AllUIGO.activeSelf);
        Assert.False(dialogue.GameBottomGO.activeSelf);
        Assert.Equal(0, Manager.DeltaTime);
        Assert.InRange(dialogue.DialogueText.text.Length, 1, 8);
        Assert.Equal("ThoughtlessSprite", dialogue.SpeakerImage.sprite.name);

        // Space during typing completes the line at once and shows the continue triangle.
        game.Play("key Space");
        Assert.Equal("欢迎来到太空农场。", dialogue.DialogueText.text);
        Assert.True(dialogue.Triangle.gameObject.activeSelf);
        game.Play("key Space", "wait 1");
        Assert.Equal("先铺土，再种豆子。", dialogue.DialogueText.text);
        Assert.True(Manager.PlanteProperties["Bean"].IsLocked);

        // A left mouse press advances like Space. Finishing that line unlocks Bean and MudA and
        // changes the speaker, while the umbrella stays locked.
        game.Play("call DialogueManager PressLeftMouse", "wait 0.03");
        Assert.False(Manager.PlanteProperties["Bean"].IsLocked);
        Assert.False(Manager.MudProperties["MudA"].IsLocked);
        Assert.True(Manager.BuildingProperties["Umbrella"].IsLocked);
        Assert.Equal("ThinSprite", dialogue.SpeakerImage.sprite.name);

        // Five more presses end the queue, unlock the umbrella and bring the game UI back.
        game.Play("key Space", "key Space", "key Space", "key Space", "key Space");
        Assert.False(Manager.BuildingProperties["Umbrella"].IsLocked);
        Assert.False(dialogue.DialogueGO.activeSelf);
        Assert.True(dialogue.AllUIGO.activeSelf);
        Assert.True(dialogue.GameBottomGO.activeSelf);
    }

    [Fact]
    public void ShopSellsUnlockedItemsInTheCountTheMoneyCovers()
    {
        var game = new Game();
        game.Play("call UIManager OpenCloseShop");
        var shop = ShopUI.Instance;
        Assert.True(UIManager.Instance.ShopIsOpen);
        // After the opening, three items are unlocked: Bean, MudA and the umbrella, with Bean
        // selected first.
        Assert.Equal(3, Player.Find("Shop/SlotParent").transform.childCount);
        Assert.Equal("Bean", shop.BuyName);

        // Two additions bring the count to 3. A total of 30 means 10 per MudA.
        game.Play("call Shop/SlotParent/1 Select", "call Shop AddBuyCount", "call Shop AddBuyCount");
        Assert.Equal("MudA", shop.BuyName);
        Assert.Equal("<color=#D78B3C>30</color>", shop.TotalPriceText.text);
        // Three reductions from 3 stop at 1, not 0.
        game.Play("call Shop ReduceBuyCount", "call Shop ReduceBuyCount", "call Shop ReduceBuyCount");
        Assert.Equal(1, shop.BuyCount);
        // Text that is not a number puts the field back to "1".
        game.Play("type Shop/InputField abc", "call Shop SetBuyCount");
        Assert.Equal("1", shop.inputField.text);
        // A request for 50 is cut to 10, the most that 100 money buys at 10 each. Buying then
        // leaves 0 money and 13 MudA, so the backpack started with 3.
        game.Play("type Shop/InputField 50", "call Shop SetBuyCount");
        Assert.Equal(10, shop.BuyCount);
        game.Play("call Shop Buy");
        Assert.Equal(0, Backpack.Money);
        Assert.Equal(13, Backpack.MudDic["MudA"]);
        game.Play("call Shop/SlotParent/2 Select", "call Shop Buy");
        Assert.Equal(1, Backpack.BuildingDic["Umbrella"]);

        game.Play("call Shop/SlotParent/0 MouseEnter");
        Assert.True(shop.InfoGO.activeSelf);
        Assert.Equal("Bean", shop.ItemName.text);
        Assert.Equal(new[] { "Good", "Balance", "Balance", "Balance" }, new[] { shop.MudA, shop.SunType, shop.RainType, shop.SnowType }.Select(i => i.sprite.name));
        // The umbrella shows Balance, Protect and NoEffect for sun, rain and snow, and the no-soil
        // marker is shown.
        game.Play("call Shop/SlotParent/2 MouseEnter");
        Assert.Equal(new[] { "Balance", "Protect", "NoEffect" }, new[] { shop.SunType, shop.RainType, shop.SnowType }.Select(i => i.sprite.name));
        Assert.True(shop.NoMudGO.activeSelf);
        game.Play("call Shop/SlotParent/2 MouseExit");
        Assert.False(shop.InfoGO.activeSelf);

        game.Play("key Escape");
        Assert.False(UIManager.Instance.ShopIsOpen);
    }

    [Fact]
    public void BottomBarTogglesPagesAndStartsPlacing()
    {
        var game = new Game();
        var bottom = BottomUI.Instance;
        var slot0 = Game.Get<BottomItemSelect>("GameBottom/Slot0");
        // The wait lets the bubble open to full scale. Pressing ChangeMud again toggles it shut,
        // with the x scale at 0.
        game.Play("call GameBottom ChangeMud", "wait 0.3");
        Assert.Equal(Vector3.one, bottom.BubbleRect.localScale);
        Assert.Equal("MudA", slot0.itemName);
        game.Play("call GameBottom/Slot0 MouseEnter");
        Assert.True(slot0.InfoGO.activeSelf);
        game.Play("call GameBottom ChangeMud", "wait 0.3");
        Assert.Equal(BottomState.None, bottom.SelectState);
        Assert.Equal(new Vector3(0, 1, 1), bottom.BubbleRect.localScale);

        // Seven kinds of seed make two pages; using up the one on the last page goes back a page.
        for (int i = 1; i <= 6; i++)
        {
            Manager.PlanteProperties["Seed" + i] = new PlanteProperty { Name = "Seed" + i };
            Backpack.ChangePlante("Seed" + i, 1);
        }
        game.Play("call GameBottom ChangePlante");
        Assert.Equal("Bean", slot0.itemName);
        Assert.True(bottom.PageDownButton.canInteract);
        game.Play("click PageDownButton");
        Assert.Equal("Seed6", slot0.itemName);
        Assert.Equal("", Game.Get<BottomItemSelect>("GameBottom/Slot1").itemName);
        // Using up Seed6 empties the second page, so the bar returns to page one and paging down
        // is disabled.
        Backpack.ChangePlante("Seed6", -1);
        Assert.Equal("Bean", slot0.itemName);
        Assert.Equal("Seed5", Game.Get<BottomItemSelect>("GameBottom/Slot5").itemName);
        Assert.False(bottom.PageDownButton.canInteract);

        game.Play("call GameBottom/Slot0 Select");
        Assert.Equal(MouseState.Plante, Manager.NowMouseState);
        Assert.Equal("Bean", Manager.WantCreatePlanteName);
    }

    [Fact]
    public void PlacingPutsOneItemOnEachFittingCubeWithPreviewsAndHints()
    {
        var game = new Game();
        var follow = Game.Get<FollowMouseGO>("FollowMouse");
        game.Play("call GameBottom ChangeMud", "call GameBottom/Slot0 Select");
        // The mouse only moves, without a click, so the cube shows a preview. The mud is at half
        // alpha and the CanPut marker appears, with the place and cancel hints.
        Player.MoveTo("(0,0)");
        game.Play("wait 0.03");
        Assert.Equal("MudA.Mud", Game.Cube(0, 0).MudSprite.sprite.name);
        Assert.Equal(0.5f, Game.Cube(0, 0).MudSprite.color.a);
        Assert.Equal("CanPut", Game.Cube(0, 0).CanPutCube.sprite.name);
        Assert.False(follow.image.enabled);
        Assert.Equal("放置", follow.LeftMouseDownText.text);
        Assert.Equal("取消", follow.RightMouseDownText.text);

        // Dragging over three cubes uses all 3 starting MudA. The empty entry is removed from the
        // dictionary and the mouse returns to Select.
        game.Play("drag (0,0) (1,0) (2,0)");
        Assert.All(new[] { Game.Cube(0, 0), Game.Cube(1, 0), Game.Cube(2, 0) }, c => Assert.Equal(CubeState.OnlyMud, c.gridState));
        Assert.False(Backpack.MudDic.ContainsKey("MudA"));
        Assert.Equal(MouseState.Select, Manager.NowMouseState);

        // The bean is refused at (3,3), which has no soil, and planted at (0,0). One of the two
        // starting beans is left.
        game.Play("call GameBottom ChangePlante", "call GameBottom/Slot0 Select", "click (3,3)", "click (0,0)");
        Assert.Equal(CubeState.WaitCreate, Game.Cube(3, 3).gridState);
        Assert.Equal(CubeState.Plante, Game.Cube(0, 0).gridState);
        Assert.Equal(1, Backpack.PlanteDic["Bean"]);
        // Over an occupied cube, the bean icon follows the mouse and the left-click hint is
        // hidden.
        Player.MoveTo("(0,0)");
        game.Play("wait 0.03");
        Assert.True(follow.image.enabled);
        Assert.Equal("Bean.Icon", follow.image.sprite.name);
        Assert.False(follow.LeftMouseDownGO.activeSelf);
        // A right click cancels placement without spending a bean.
        game.Play("rightclick");
        Assert.Equal(MouseState.Select, Manager.NowMouseState);
        Assert.Equal(1, Backpack.PlanteDic["Bean"]);

        // The umbrella is refused on soil at (1,0) and placed on the bare cube (3,3).
        game.Play("call GameBottom ChangeBuilding", "call GameBottom/Slot0 Select", "click (1,0)", "click (3,3)");
        Assert.Equal(CubeState.OnlyMud, Game.Cube(1, 0).gridState);
        Assert.Equal(CubeState.Building, Game.Cube(3, 3).gridState);
        Assert.Equal(MouseState.Select, Manager.NowMouseState);
    }

    [Fact]
    public void PlantsGrowThroughSeedGrownAndMatureAtTheirSoilsPace()
    {
        var game = new Game();
        Backpack.ChangeMud("MudB", 1);
        // MudB is added directly, because the backpack has none at the start. The same bean on two
        // soils shows how soil sets the pace of growth.
        game.Play("call GameManager WantCreateMud MudA", "click (0,0)", "call GameManager WantCreateMud MudB", "click (3,0)",
            "call GameManager WantCreatePlante Bean", "click (0,0)", "click (3,0)", "wait 2.5");
        Assert.Equal(AnimState.Grown, Game.Cube(0, 0).animState);
        Assert.StartsWith("Bean.Grown", Game.Cube(0, 0).PlanteSprite.sprite.name);
        Assert.Equal(AnimState.Seed, Game.Cube(3, 0).animState);
        Assert.StartsWith("Bean.Seed", Game.Cube(3, 0).PlanteSprite.sprite.name);
        // By 4.5 seconds the MudA bean is mature and can be harvested. The MudB bean has only
        // reached the grown stage and cannot.
        game.Play("wait 2");
        Assert.True(Game.Cube(0, 0).CanHarvest);
        Assert.Equal("Bean.Mature1", Game.Cube(0, 0).PlanteSprite.sprite.name);
        Assert.Equal(AnimState.Grown, Game.Cube(3, 0).animState);
        Assert.False(Game.Cube(3, 0).CanHarvest);
    }

    [Fact]
    public void HealthFollowsTheWeatherUnlessABuildingGuardsAgainstIt()
    {
        var game = new Game();
        Backpack.ChangePlante("Carrot", 2);
        Backpack.ChangePlante("Pumpkin", 1);
        // The umbrella at (1,1) guards the carrot at (0,0) but not the one at (3,3).
        game.Play("call GameManager WantCreateMud MudA", "click (0,0)", "click (2,0)", "click (3,3)",
            "call GameManager WanteCreateBuilding Umbrella", "click (1,1)",
            "call GameManager WantCreatePlante Carrot", "click (0,0)", "click (3,3)",
            "call GameManager WantCreatePlante Pumpkin", "click (2,0)",
            "call UIManager ChangeWeather Rain", "wait 10");
        Assert.Contains(BuildingType.ProtectRain, Game.Cube(0, 0).NowBuildingEffect);
        Assert.Empty(Game.Cube(3, 3).NowBuildingEffect);
        Assert.Equal(100, Game.Cube(0, 0).PlanteHp);
        // After 10 seconds of rain the unguarded carrot is near 50, about 5 health a second, while
        // the guarded one is still at 100.
        Assert.InRange(Game.Cube(3, 3).PlanteHp, 45, 55);

        // Eleven seconds more take the unguarded carrot's health to zero, and it shows the
        // dead-plant sprite.
        game.Play("wait 11");
        Assert.Equal(CubeState.PlanteDestroy, Game.Cube(3, 3).gridState);
        Assert.Equal("PlanteDieSprite", Game.Cube(3, 3).PlanteSprite.sprite.name);
        Assert.Equal(CubeState.Plante, Game.Cube(0, 0).gridState);

        // The umbrella does not guard against snow.
        game.Play("call UIManager ChangeWeather Snow", "wait 5");
        // After five seconds of snow, only the pumpkin has lost health.
        Assert.InRange(Game.Cube(2, 0).PlanteHp, 70, 80);
        Assert.Equal(100, Game.Cube(0, 0).PlanteHp);
    }

    [Fact]
    public void HarvestPaysByHealthMayGiveASeedAndRegrowsOrRemovesThePlant()
    {
        var game = new Game();
        Backpack.ChangePlante("Carrot", 1);
        // A seed chance of 100 for Bean and 0 for Carrot makes the seed drop certain, so the test
        // does not depend on chance.
        Manager.PlanteProperties["Bean"].SeedProbability = 100;
        Manager.PlanteProperties["Carrot"].SeedProbability = 0;
        game.Play("call GameManager WantCreateMud MudA", "click (0,0)", "click (1,0)",
            "call GameManager WantCreatePlante Bean", "click (0,0)", "call GameManager WantCreatePlante Carrot", "click (1,0)", "wait 4.5");
        Game.Cube(0, 0).PlanteHp = 50;
        // Harvesting the bean at 50 health pays 6, taking money from 100 to 106. The sure seed
        // takes beans from 1 to 2, and the plant stays, with its timer set back to about 2.
        game.Play("click (0,0)");
        Assert.Equal(106, Backpack.Money);
        Assert.Equal(2, Backpack.PlanteDic["Bean"]);
        Assert.Equal(CubeState.Plante, Game.Cube(0, 0).gridState);
        Assert.False(Game.Cube(0, 0).CanHarvest);
        Assert.InRange(Game.Cube(0, 0).PlanteTimer, 2, 2.1f);

        // The full-health carrot pays 15, taking money from 106 to 121, and gives no seed. The
        // plant goes through the harvest state and leaves bare soil after half a second.
        game.Play("click (1,0)");
        Assert.Equal(121, Backpack.Money);
        Assert.False(Backpack.PlanteDic.ContainsKey("Carrot"));
        Assert.Equal(CubeState.PlanteHarvest, Game.Cube(1, 0).gridState);
        game.Play("wait 0.5");
        Assert.Equal(CubeState.OnlyMud, Game.Cube(1, 0).gridState);
        Assert.Null(Game.Cube(1, 0).PlanteSprite.sprite);
    }

    [Fact]
    public void ShovelRemovesMudPlantsAndBuildings()
    {
        var game = new Game();
        game.Play("call GameManager WantCreateMud MudA", "click (0,0)", "click (1,0)", "call GameManager WantCreatePlante Bean", "click (0,0)",
            "call GameManager WanteCreateBuilding Umbrella", "click (3,3)", "call GameManager WanteDelete", "wait 0.03");
        Assert.True(Manager.FakeShovel.activeSelf);
        Assert.Equal("ShovelCursor", Cursor.cursor.name);
        // One shovel click takes away the top layer only. It removes the soil at (1,0) and, at
        // (0,0), the bean but not its soil.
        game.Play("click (1,0)", "click (0,0)");
        Assert.Equal(CubeState.WaitCreate, Game.Cube(1, 0).gridState);
        Assert.Equal(CubeState.OnlyMud, Game.Cube(0, 0).gridState);
        Assert.Contains(BuildingType.ProtectRain, Game.Cube(2, 2).NowBuildingEffect);
        // Further clicks remove the soil at (0,0) and the umbrella at (3,3). The umbrella's guard
        // on (2,2) goes with it.
        game.Play("click (0,0)", "click (3,3)");
        Assert.Equal(CubeState.WaitCreate, Game.Cube(0, 0).gridState);
        Assert.Equal(CubeState.WaitCreate, Game.Cube(3, 3).gridState);
        Assert.Empty(Game.Cube(2, 2).NowBuildingEffect);
        game.Play("rightclick");
        Assert.False(Manager.FakeShovel.activeSelf);
    }

    [Fact]
    public void BuildingsWearOutAfterTheirTimeAndTakeTheirGuardAway()
    {
        var game = new Game();
        // At 29 seconds the umbrella is still working and guarding (0,0).
        game.Play("call GameManager WanteCreateBuilding Umbrella", "click (1,1)", "wait 29");
        Assert.Equal(CubeState.Building, Game.Cube(1, 1).gridState);
        Assert.StartsWith("Umbrella.Work", Game.Cube(1, 1).BuildingSprite.sprite.name);
        Assert.Contains(BuildingType.ProtectRain, Game.Cube(0, 0).NowBuildingEffect);
        // By 30.5 seconds it has worn out, the cube is empty, and its guard is gone.
        game.Play("wait 1.5");
        Assert.Equal(CubeState.WaitCreate, Game.Cube(1, 1).gridState);
        Assert.Null(Game.Cube(1, 1).BuildingSprite.sprite);
        Assert.Empty(Game.Cube(0, 0).NowBuildingEffect);
    }

    [Fact]
    public void DaysPassOnTheGameClockAndTheWeatherTurnsFromDaySix()
    {
        var game = new Game();
        var ui = UIManager.Instance;
        Assert.Equal("Day1", ui.DayText.text);
        // Eleven seconds with the shop open leave Day1, so the day clock stops while the shop is
        // open.
        game.Play("call UIManager OpenCloseShop", "wait 11", "key Escape");
        Assert.Equal("Day1", ui.DayText.text);
        // At double speed, 5.1 seconds reach Day2.
        game.Play("call GameManager ChangeTimeSpeed 2", "wait 5.1");
        Assert.True(Manager.Speedx2Go.activeSelf);
        Assert.Equal("Day2", ui.DayText.text);

        // Three NextDay calls bring the game to day 4, and the weather is still sun.
        game.Play("call UIManager NextDay", "call UIManager NextDay", "call UIManager NextDay");
        Assert.Equal(Weather.Sun, ui.NowWeather);
        // The loop advances days until the weather leaves sun, which happens only after day 5.
        while (ui.NowWeather == Weather.Sun)
        {
            game.Play("call UIManager NextDay");
        }
        Assert.True(ui.NowDay > 5);
        Assert.Equal(ui.NowWeather == Weather.Rain, ui.RainGO.activeSelf);
        Assert.Equal(ui.NowWeather == Weather.Snow, ui.SnowGO.activeSelf);
        Assert.Equal(ui.NowWeather == Weather.Rain ? "溶酸" : "孢子絮", ui.WeatherText.text);
        // At 0.1 seconds the icon is still the sun and has moved down. After a further second it
        // shows the new weather and is back at its place.
        game.Play("wait 0.1");
        Assert.True(ui.WeatherImage.GetComponent<RectTransform>().anchoredPosition.y < 0);
        Assert.Equal("SunSprite", ui.WeatherImage.sprite.name);
        game.Play("wait 1");
        Assert.Equal(ui.NowWeather + "Sprite", ui.WeatherImage.sprite.name);
        Assert.Equal(Vector2.zero, ui.WeatherImage.GetComponent<RectTransform>().anchoredPosition);
    }

    [Fact]
    public void MissionsCountEveryAimThenPayAndHandTheNextOneOn()
    {
        var game = new Game();
        var missions = MissionManager.Instance;
        Assert.Equal("3", missions.MissionCountText.text);
        game.Play("call MissionManager OpenMissionPanel");
        Assert.False(missions.NewMissionGO.activeSelf);
        Assert.Equal("铺两块土", missions.MissionView1.InfoText.text);
        Assert.Equal("0%", missions.MissionView1.PercentText.text);
        game.Play("key Escape");
        Assert.False(missions.MissionGO.activeSelf);

        // One of the two soils asked for gives 50%, and the progress bar is 241 wide at that
        // point.
        game.Play("call GameManager WantCreateMud MudA", "click (0,0)");
        Assert.Equal("50%", missions.MissionView1.PercentText.text);
        Assert.Equal(new Vector2(241, 30), missions.MissionView1.SliderRect.sizeDelta);
        game.Play("click (1,0)", "call GameManager WantCreatePlante Bean", "click (0,0)");
        Assert.Equal("100%", missions.MissionView2.PercentText.text);
        Assert.True(missions.MissionView2.CompleteInfoGO.activeSelf);
        // The second mission is complete, but the button stays off while the first mission still
        // has an aim left.
        Assert.False(missions.CompleteButton.canInteract);
        // A click on the disabled button changes nothing, and the first mission remains.
        game.Play("call MissionManager OpenMissionPanel", "click CompleteButton");
        Assert.Equal("铺两块土", missions.MissionView1.InfoText.text);
        // Harvesting the now-mature bean meets the first mission's last aim, which enables the
        // button and shows the complete marker.
        game.Play("rightclick", "wait 4.5", "click (0,0)");
        Assert.True(missions.CompleteButton.canInteract);
        Assert.True(missions.MissionCompleteGO.activeSelf);

        game.Play("click CompleteButton", "wait 0.03");
        // The 142 is the starting 100 plus the bean harvest and the first mission's pay.
        // Completing it also starts a dialogue.
        Assert.Equal(142, Backpack.Money);
        Assert.True(DialogueManager.Instance.DialogueGO.activeSelf);
        game.Play("key Space", "key Space", "key Space");
        Assert.False(Manager.PlanteProperties["Carrot"].IsLocked);
        Assert.Equal("拥有两块乙土", missions.MissionView1.InfoText.text);
        Assert.False(missions.CompleteButton.canInteract);

        // Setting the backpack directly meets every aim of the next mission. Completing it pays
        // 40, from 142 to 182, and leaves one mission.
        Backpack.ChangeMud("MudB", 2);
        Backpack.ChangePlante("Carrot", 3);
        Backpack.ChangeBuilding("Heater", 1);
        Assert.True(missions.CompleteButton.canInteract);
        game.Play("click CompleteButton");
        Assert.Equal(182, Backpack.Money);
        Assert.Equal("1", missions.MissionCountText.text);
        Assert.False(missions.MissionView2.GO.activeSelf);
        Assert.True(missions.CompleteButton.canInteract);

        // The last mission pays 50, from 182 to 232. It leaves no current mission and shows the
        // end marker.
        game.Play("click CompleteButton");
        Assert.Equal(232, Backpack.Money);
        Assert.Null(missions.mission);
        Assert.True(missions.MissionEnd.activeSelf);
        Assert.Equal("0", missions.MissionCountText.text);
    }

    [Fact]
    public void MoneyTextAndTheFloatUpFollowEachGain()
    {
        var game = new Game();
        var floats = Player.Find("MoneyUpParent").transform;
        // This wait comes before the first gain, and a second wait of the same length lets that
        // gain's float-up finish.
        game.Play("wait 1.1");
        Backpack.ChangeMoney(25);
        Assert.Equal("125", Backpack.MoneyText.text);
        var moneyUp = floats.GetChild(0).GetComponent<MoneyUp>();
        Assert.Equal("+25", moneyUp.text.text);
        Assert.True(moneyUp.gameObject.activeSelf);
        game.Play("wait 1.1");
        Assert.False(moneyUp.gameObject.activeSelf);
        // The next gain reuses the same float-up object, so the parent still has one child.
        Backpack.ChangeMoney(5);
        Assert.Equal(1, floats.childCount);
        Assert.Equal("+5", moneyUp.text.text);
        // A loss updates the money text, while the float-up keeps its last gain.
        Backpack.ChangeMoney(-30);
        Assert.Equal("100", Backpack.MoneyText.text);
        Assert.Equal("+5", moneyUp.text.text);
    }
}
