/*
 * Drives the camera and scene controls through the scene's own input commands. Fully zoomed out,
 * the camera stays at one pinned spot. Zoomed in, it pans with the axes and with a middle drag.
 * Scrolling is held between sizes 3 and 6. A restart rebuilds the cubes, the start flag and the
 * money, and exit marks the run as quit.
 */
using SpaceFarm;
using UnityEngine;
using Xunit;

/// <summary>
/// The camera's zoom and pan within bounds; restart and quit.
/// </summary>
public class CameraAndSceneTests
{
    [Fact]
    public void CameraZoomsAndPansWithinBoundsAndStaysPinnedWhenZoomedOut()
    {
        var game = new Game();
        var camera = CameraController.Instance.ControlCamera;
        var pinned = new Vector3(0, 1.5f, -10);
        // At size 6, the widest, half a second of horizontal input leaves the camera at its pinned
        // spot.
        game.Play("axis Horizontal 1", "wait 0.5", "axis Horizontal 0");
        Assert.Equal(6, camera.orthographicSize);
        Assert.Equal(pinned, camera.transform.position);

        game.Play("scroll 0.5");
        Assert.Equal(4.5f, camera.orthographicSize);
        Assert.Equal(0.875f, Player.Find("FollowMouse").transform.localScale.x, 4);
        game.Play("axis Horizontal 1", "axis Vertical -1", "wait 2", "axis Horizontal 0", "axis Vertical 0");
        Assert.Equal(new Vector3(2, 0, -10), camera.transform.position);
        // The camera goes from (2,0) to (0.5,1). A drag of 150 right and 100 down moves it 1.5
        // left and 1 up, against the drag.
        game.Play("middledrag 150 -100");
        Assert.Equal(0.5f, camera.transform.position.x, 4);
        Assert.Equal(1, camera.transform.position.y, 4);

        // Scrolls of 5 and -20 both overshoot, and the size stops at 3 and at 6. Back at 6, the
        // position returns to the pinned spot.
        game.Play("scroll 5");
        Assert.Equal(3, camera.orthographicSize);
        game.Play("scroll -20");
        Assert.Equal(6, camera.orthographicSize);
        Assert.Equal(pinned, camera.transform.position);
    }

    [Fact]
    public void RestartReloadsTheSceneAndQuitEndsTheGame()
    {
        var game = new Game();
        game.Play("call GameManager WantCreateMud MudA", "click (0,0)");
        var before = Game.Cube(0, 0);
        // Play returns only the text printed during these commands, so this checks that the
        // restart itself logged the startup line.
        Assert.Contains("Lua Main started", game.Play("call UIManager RestartGame", "wait 0.1"));
        // NotSame shows that the restart built a new cube object rather than resetting the old
        // one.
        Assert.NotSame(before, Game.Cube(0, 0));
        Assert.Equal(CubeState.WaitCreate, Game.Cube(0, 0).gridState);
        Assert.False(GameManager.Instance.GameIsStart);
        Assert.Equal(100, BackpackManager.Instance.Money);

        game.Play("call UIManager ExitGame");
        Assert.True(game.HasQuit);
        // Five more seconds, the same wait the Game constructor uses before the opening dialogue,
        // still leave the game not started.
        game.Play("wait 5");
        Assert.False(GameManager.Instance.GameIsStart);
    }
}
