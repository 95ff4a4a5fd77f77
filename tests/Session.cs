using System;
using UnityEngine;

// The engine stand-in is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's scenes through the commands that the program reads, in a fresh data folder,
// with Random seeded. What the run printed must hold no exception.
public abstract class Session : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new();
    protected readonly string data = Directory.CreateTempSubdirectory().FullName;

    protected Session() => Console.SetOut(output);

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    protected void Start(RuntimePlatform platform = RuntimePlatform.WindowsEditor)
    {
        UnityEngine.Random.InitState(1);
        Program.Start(platform, data);
    }

    protected void ToMenu(RuntimePlatform platform = RuntimePlatform.WindowsEditor)
    {
        Start(platform);
        Run("wait 4.1");
    }

    // The Game at the given level.
    protected void ToGame(int level = 1)
    {
        ToMenu();
        PlayerPrefs.SetInt("currentLevel", level);
        Run("click play");
    }

    // What the commands printed.
    protected string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var c in commands) Program.Run(c);
        return output.ToString()[from..];
    }

    // Takes the first count stars, apart enough to score each.
    protected void Collect(int count)
    {
        for (int i = 1; i <= count; i++) Run("contact ball p" + i + "/star", "wait 0.3");
    }

    protected static GameObject Find(string path) => GameObject.Find(path);
    protected static bool Active(string path) => GameObject.Find(path) != null;
    protected static string Text(string path) => Find(path).GetComponent<tk2dTextMesh>().text;
    protected static Rigidbody2D Ball => Find("ball").GetComponent<Rigidbody2D>();
}
