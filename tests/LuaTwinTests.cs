/*
 * Compares each Lua-scripted component with its C# counterpart by driving both with the same
 * commands and reading their visible state together. Each test builds a fresh Game, which reloads
 * the scene, seeds Unity's random generator with 7 and skips the opening dialogue. The C# and Lua
 * versions of the button, the shop selection mark, the mission bubble, the rain and snow, the cube
 * info popup and the bottom slot are checked side by side. The button and weather tests also give
 * the Lua components references to destroyed objects to check that they fall back to their own.
 */
using System;
using System.Linq;
using SpaceFarm;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each Lua component, run from its script in the "lua" bundle, gives what its C#
/// twin gives on the same input.
/// </summary>
public class LuaTwinTests
{
    [Fact]
    public void ButtonSkinsFollowInteractAndHoverInBothTwins()
    {
        var game = new Game();
        var csharp = Game.Get<ButtonUI>("PageUpButton");
        var lua = Game.Get<LuaButtonUI>("LuaButton");
        // Packs each twin's sprite name and enabled flag into one string, so a single assertion
        // compares both twins at once.
        string Skins() => csharp.image.sprite.name + "," + csharp.button.enabled + "|" + lua.image.sprite.name + "," + lua.button.enabled;

        // While disabled, a hover does not replace the disabled sprite, and the Button component
        // itself is turned off.
        game.Play("call PageUpButton SetInteract false", "call LuaButton SetInteract false", "call PageUpButton OnMouseEnter", "call LuaButton PointerEnter", "wait 0.03");
        Assert.Equal("DisAbleButtonSprite,False|DisAbleButtonSprite,False", Skins());
        // Once the button is interactive again, the same hover gives the hover sprite.
        game.Play("call PageUpButton SetInteract true", "call LuaButton SetInteract true", "call PageUpButton OnMouseEnter", "call LuaButton PointerEnter", "wait 0.03");
        Assert.Equal("HoverButtonSprite,True|HoverButtonSprite,True", Skins());
        // With reserve, an unchanged state keeps the hover sprite.
        game.Play("call PageUpButton SetInteract true true", "call LuaButton SetInteract true true");
        Assert.Equal("HoverButtonSprite,True|HoverButtonSprite,True", Skins());
        game.Play("call PageUpButton OnMouseExit", "call LuaButton PointerExit");
        // Leaving with the mouse drops back to the enabled sprite in both twins.
        Assert.Equal("EnableButtonSprite,True|EnableButtonSprite,True", Skins());

        // Fields that point at destroyed components fall back to the button's own.
        var dead = new GameObject("Dead", typeof(Image), typeof(Button));
        UnityEngine.Object.Destroy(dead);
        var own = new GameObject("Own", typeof(Image), typeof(Button));
        // The object is deactivated before AddComponent. Unity then delays the new component's
        // Awake until activation, so its fields can be pointed at the dead object first.
        own.SetActive(false);
        var ownLua = own.AddComponent<LuaButtonUI>();
        (ownLua.button, ownLua.image, ownLua.DisAbleButtonSprite) = (dead.GetComponent<Button>(), dead.GetComponent<Image>(), lua.DisAbleButtonSprite);
        // Unity carries out Destroy at the end of a frame, so this wait makes the referenced
        // components truly destroyed before the button starts.
        game.Play("wait 0.03");
        own.SetActive(true);
        ownLua.SetInteract(false);
        game.Play("wait 0.03");
        // The null-conditional keeps a missing sprite from throwing, so that case shows up as a
        // failed comparison instead.
        Assert.Equal("DisAbleButtonSprite,False", own.GetComponent<Image>().sprite?.name + "," + own.GetComponent<Button>().enabled);
    }

    [Fact]
    public void ShopSelectionMarkAndMissionBubblePulseAlikeInBothTwins()
    {
        var game = new Game();
        // On opening, the first shop slot carries the selection mark and the second does not.
        game.Play("call UIManager OpenCloseShop", "wait 0.03");
        Assert.True(Player.Find("Shop/SlotParent/0/SelectMark").activeSelf);
        Assert.False(Player.Find("Shop/SlotParent/1/SelectMark").activeSelf);
        // The waits add up, so the mark is sampled at 0.3, 0.7 and 1.2 seconds after opening. Each
        // sample must lie in 0.9–1.1 and match the Lua mark to three places.
        foreach (var seconds in new[] { "0.3", "0.4", "0.5" })
        {
            game.Play("wait " + seconds);
            float mark = Player.Find("Shop/SlotParent/0/SelectMark").transform.localScale.x;
            Assert.InRange(mark, 0.9f, 1.1f);
            Assert.Equal(mark, Player.Find("Shop/SlotParent/0/SelectMark/LuaSelectMark").transform.localScale.x, 3);
        }
        game.Play("key Escape");
        // After Escape closes the shop, the bubble is sampled at 0.5 and 1.2 seconds. It must stay
        // within 0.8–1 and match its Lua child.
        foreach (var seconds in new[] { "0.5", "0.7" })
        {
            game.Play("wait " + seconds);
            float bubble = Player.Find("NewMissionBubble").transform.localScale.x;
            Assert.InRange(bubble, 0.8f, 1);
            Assert.Equal(bubble, Player.Find("NewMissionBubble/LuaBubble").transform.localScale.x, 3);
        }
    }

    [Fact]
    public void RainAndSnowPlayAlikeInBothTwinsAndRainPointsLandOnTheDiamond()
    {
        var game = new Game();
        // Renderers that point at a destroyed one fall back to their object's own.
        var dead = new GameObject("Dead", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        UnityEngine.Object.Destroy(dead.gameObject);
        // This wait lets the deferred Destroy finish before the dead renderer is handed to the Lua
        // rain components.
        game.Play("wait 0.03");
        Game.Get<LuaRainPoint>("Rain/LuaRainPoint").RainPointRenderer = dead;
        Game.Get<LuaWeatherDown>("Rain/LuaRainDown").RainDownRenderer = dead;
        // The dead renderers are assigned before rain starts, so the Lua components meet them on
        // their first run.
        game.Play("call UIManager ChangeWeather Rain");
        Assert.True(UIManager.Instance.RainGO.activeSelf);
        var luaPoint = Player.Find("Rain/LuaRainPoint").transform;
        var signs = new System.Collections.Generic.HashSet<string>();
        // Sixty waits of 0.03 cover 1.8 seconds of rain. Each step compares the falling-rain
        // sprites of both twins.
        for (int frame = 0; frame < 60; frame++)
        {
            game.Play("wait 0.03");
            Assert.Equal(Game.Get<SpriteRenderer>("Rain/RainDown").sprite.name, Game.Get<SpriteRenderer>("Rain/LuaRainDown").sprite.name);
            Assert.StartsWith("RainPoint", Game.Get<SpriteRenderer>("Rain/LuaRainPoint").sprite.name);
            foreach (var point in new[] { luaPoint, Player.Find("Rain/RainPoint").transform })
            {
                // A sum of 2 for |x|+|y| puts each point on the diamond whose corners are (±2,0)
                // and (0,±2).
                Assert.Equal(2, Math.Abs(point.position.x) + Math.Abs(point.position.y), 4);
                signs.Add(point.name + " x" + Math.Sign(point.position.x));
                signs.Add(point.name + " y" + Math.Sign(point.position.y));
            }
        }
        // Both twins flip each sign with even chance, so each point lands on both sides of x and y.
        Assert.Equal(8, signs.Count);

        // Switching to snow turns the rain object off. The Lua snow sprite must then match the C#
        // one.
        game.Play("call UIManager ChangeWeather Snow", "wait 0.2");
        Assert.False(UIManager.Instance.RainGO.activeSelf);
        Assert.StartsWith("Snow", Game.Get<SpriteRenderer>("Snow/LuaSnowDown").sprite.name);
        Assert.Equal(Game.Get<SpriteRenderer>("Snow/SnowDown").sprite.name, Game.Get<SpriteRenderer>("Snow/LuaSnowDown").sprite.name);
    }

    /// <summary>
    /// Reads the same nine public fields by reflection from either popup type, so both types must
    /// declare them under these names. GetField returns null for an absent name, and the following
    /// GetValue call then throws. Text gives its text, and Image gives its sprite name, or null
    /// with no sprite. RectTransform gives its active flag, size and position, and any other type
    /// gives null. string.Join writes a null as empty.
    /// </summary>
    static string View(Component ui)
    {
        return string.Join("|", new[] { "Title", "State", "OutputCount", "HealthImage", "SunType", "RainType", "SnowType", "HpValue", "MoveRect" }.Select(name =>
        {
            switch (ui.GetType().GetField(name).GetValue(ui))
            {
                case Text text:
                    return text.text;
                case Image image:
                    return image.sprite?.name;
                case RectTransform rect:
                    return rect.gameObject.activeSelf + " " + rect.sizeDelta + " " + rect.position;
            }
            return null;
        }));
    }

    [Fact]
    public void CubeInfoPopupShowsThePlantOrBuildingUnderTheMouseInBothTwins()
    {
        var game = new Game();
        // The last click leaves the mouse over (0,0), so both popups describe the bean planted
        // there.
        game.Play("call GameManager WantCreateMud MudA", "click (0,0)", "call GameManager WantCreatePlante Bean", "click (0,0)", "wait 0.03");
        string view = View(Game.Get<CubeInfoViewUI>("CubeInfo"));
        Assert.Equal("Bean|状态：健康|价值：12|Green|Balance|Balance|Balance|True (200, 19) (1110, 405, 0)|True (0, 0) (1110, 405, 0)", view);
        Assert.Equal(view, View(Game.Get<LuaGridInfoViewUI>("LuaCubeInfo")));

        // Setting the bean's health directly changes the popup. At 100 it reads value 12 and
        // Green, at 50 value 6 and Yellow, and at 30 value 3 and Red, each with its own state
        // text.
        Game.Cube(0, 0).PlanteHp = 50;
        game.Play("wait 0.03");
        Assert.StartsWith("Bean|状态：一般|价值：6|Yellow|", View(Game.Get<CubeInfoViewUI>("CubeInfo")));
        Assert.Equal(View(Game.Get<CubeInfoViewUI>("CubeInfo")), View(Game.Get<LuaGridInfoViewUI>("LuaCubeInfo")));
        Game.Cube(0, 0).PlanteHp = 30;
        game.Play("wait 0.03");
        Assert.StartsWith("Bean|状态：不佳|价值：3|Red|", View(Game.Get<CubeInfoViewUI>("CubeInfo")));
        Assert.Equal(View(Game.Get<CubeInfoViewUI>("CubeInfo")), View(Game.Get<LuaGridInfoViewUI>("LuaCubeInfo")));

        game.Play("call GameManager WanteCreateBuilding Umbrella", "click (3,3)", "wait 0.03");
        view = View(Game.Get<CubeInfoViewUI>("CubeInfo"));
        // For the umbrella, the value field is empty and the rain icon reads Protect, so the popup
        // shows the building's effects.
        Assert.StartsWith("Umbrella|状态：崭新||Green|Balance|Protect|NoEffect|", view);
        Assert.Equal(view, View(Game.Get<LuaGridInfoViewUI>("LuaCubeInfo")));

        // Clicking the empty cube at (3,0) hides the moving panel in both popups.
        game.Play("click (3,0)");
        Assert.False(Game.Get<CubeInfoViewUI>("CubeInfo").MoveRect.gameObject.activeSelf);
        Assert.False(Game.Get<LuaGridInfoViewUI>("LuaCubeInfo").MoveRect.gameObject.activeSelf);
    }

    [Fact]
    public void LuaBottomSlotShowsItsItemAndStartsPlacingLikeTheBottomBarSlot()
    {
        var game = new Game();
        var slot = Game.Get<LuaBottomItemSelect>("LuaBottomSlot");
        // ChangeMud fills the bottom bar with mud, so its Slot0 can serve as the reference for the
        // Lua slot showing the same item.
        game.Play("call GameBottom ChangeMud", "call LuaBottomSlot SetItem 2 0 3");
        var twin = Game.Get<BottomItemSelect>("GameBottom/Slot0");
        Assert.Equal("MudA.Icon", slot.IconImage.sprite.name);
        Assert.Equal(twin.IconImage.sprite, slot.IconImage.sprite);
        Assert.Equal(twin.CountText.text, slot.CountText.text);
        Assert.Equal("3", slot.CountText.text);
        Assert.True(slot.GetComponent<Image>().raycastTarget);

        game.Play("call LuaBottomSlot PointerEnter");
        Assert.True(slot.InfoGO.activeSelf);
        Assert.Equal("MudA", slot.InfoText.text);
        // Selecting the slot starts mud placement with MudA and sets the flag that keeps the
        // bottom bubble open.
        game.Play("call LuaBottomSlot PointerExit", "call LuaBottomSlot Select");
        Assert.False(slot.InfoGO.activeSelf);
        Assert.Equal(MouseState.Mud, GameManager.Instance.NowMouseState);
        Assert.Equal("MudA", GameManager.Instance.WantCreateMudName);
        Assert.True(GameManager.Instance.DonotCloseBottomBubble);

        // With first argument 3, the slot holds the umbrella, and selecting it switches to
        // building placement.
        game.Play("call LuaBottomSlot SetItem 3 0 1", "call LuaBottomSlot Select");
        Assert.Equal(MouseState.Building, GameManager.Instance.NowMouseState);
        Assert.Equal("Umbrella", GameManager.Instance.WantCreateBuildingName);

        // The default item clears the count, hides the icon and stops raycasts, so a hover then
        // opens no info panel.
        game.Play("call LuaBottomSlot SetDefaultItem", "call LuaBottomSlot PointerEnter");
        Assert.Equal("", slot.CountText.text);
        Assert.False(slot.IconImage.enabled);
        Assert.False(slot.GetComponent<Image>().raycastTarget);
        Assert.False(slot.InfoGO.activeSelf);
    }
}
