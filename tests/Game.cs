using System;
using System.IO;
using SpaceFarm;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The example's scene, loaded anew and played through the example's own commands; what the
/// game logs and the commands print is kept in Output.
/// </summary>
public class Game
{
    public readonly StringWriter Output = new StringWriter();
    readonly Player player;

    public Game(bool skipOpening = true)
    {
        Console.SetOut(Output);
        UnityEngine.Random.InitState(7);
        Scene.Load();
        player = new Player(Output);
        if (skipOpening)
        {
            Play("wait 5");
            while (DialogueManager.Instance.DialogueGO.activeSelf)
            {
                Play("key Space");
            }
        }
    }

    public bool HasQuit => player.HasQuit;

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    public string Play(params string[] commands)
    {
        int start = Output.GetStringBuilder().Length;
        foreach (var command in commands)
        {
            player.Run(command);
        }
        return Output.ToString().Substring(start);
    }

    public static Cube Cube(int x, int y) => GameManager.Instance.CubeMap[new Utils.Int2Id(x, y)];

    public static T Get<T>(string path) => Player.Find(path).GetComponent<T>();
}
