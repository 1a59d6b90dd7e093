/*
 * Plays the game through the Game harness from text commands, then checks what Play returns and
 * the managers' and cubes' state: boot and title timing, the cube grid and a mud placement by
 * click, Lua calls into C# classes, and require when a script has left its folder.
 */
using System;
using System.IO;
using SpaceFarm;
using UnityEngine;
using Xunit;

/// <summary>
/// Main boots Lua and the title starts the game; GameManager lays out the
/// ground; Lua and C# call each other.
/// </summary>
public class BootTests
{
    [Fact]
    public void MainBootsLuaOnTheFirstFrameThenTheTitlePlaysAndTheGameStarts()
    {
        var game = new Game(skipOpening: false);
        Assert.Equal("Lua Main started", game.Play("wait 0.03").Trim());
        Assert.False(GameManager.Instance.GameIsStart);
        Assert.False(DialogueManager.Instance.AllUIGO.activeSelf);

        game.Play("wait 4");
        Assert.False(GameManager.Instance.GameIsStart);
        // Four seconds after the first frame the game has not begun, and 0.6 seconds later it has,
        // so the title hands over inside that window.
        game.Play("wait 0.6");
        Assert.True(GameManager.Instance.GameIsStart);
        Assert.Throws<ArgumentException>(() => Player.Find("StartAnim"));
    }

    [Fact]
    public void GameManagerLaysOutTheGridAndTheMouseSelectsTheCubeUnderIt()
    {
        var game = new Game();
        Assert.Equal(16, GameManager.Instance.CubeMap.Count);
        var cube = Game.Cube(2, 1);
        Assert.Equal("(2,1)", cube.name);
        Assert.Equal(new Vector3(1, 1.5f, 0), cube.transform.position);
        // The copy's fields point into the copy, and the prefab itself never woke.
        Assert.Same(cube, cube.CubeCollider.GetComponentInParent<Cube>());
        Assert.Null(Game.Get<Cube>("Prefabs/Cube").PosBuildingEffect);

        // The clicked cube takes the mud, and two of its neighbours, one step off in x or in y,
        // become WaitCreate.
        game.Play("call GameManager WantCreateMud MudA", "click (2,1)");
        Assert.Equal(CubeState.OnlyMud, cube.gridState);
        Assert.Equal(CubeState.WaitCreate, Game.Cube(1, 1).gridState);
        Assert.Equal(CubeState.WaitCreate, Game.Cube(2, 2).gridState);
    }

    [Fact]
    public void LuaCallsCSharpThroughLuaMgr()
    {
        var game = new Game();
        Assert.Contains("Derived Static Func, BSF = 1", game.Play("lua CS.Tutorial.BaseClass.BSFunc()"));
        Assert.Contains("Derived Member Func, BMF = 5", game.Play("lua local b = CS.Tutorial.BaseClass() b.BMF = 5 b:BMFunc()"));
    }

    [Fact]
    public void RequireFallsBackToTheBundleWhenTheScriptIsNotInTheFolder()
    {
        var game = new Game();
        string script = Application.dataPath + "/Lua/LuaWeatherDown.lua";
        // Moving the file makes the folder lookup fail; finally moves it back so later tests still
        // find it.
        File.Move(script, script + ".moved");
        try
        {
            string output = game.Play("lua require('LuaWeatherDown') print(type(update))");
            Assert.Contains("Lua脚本路径错误", output);
            // The path error is printed, yet the last output is function, so the script was still
            // loaded and defined update.
            Assert.EndsWith("function", output.Trim());
        }
        finally
        {
            File.Move(script + ".moved", script);
        }
    }
}
