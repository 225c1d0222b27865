using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh install: no saved preferences, the scripts' static state as at launch, and
/// the printed output kept; an exception printed by the frame loop fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        typeof(HomeScene).GetField("mapVertcalPosition", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, -1f);
        Rate.alreadyRated = 0;
        GlobalVariables.ClearAllPauseEvents();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        PlayerPrefs.DeleteAll();
        Assert.DoesNotContain("Exception", Output);
    }

    protected string Output { get { return output.ToString(); } }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
    }

    protected static GameObject Find(string path) { return Host.Find(path); }

    protected static T Get<T>(string path) where T : class { return Host.Find(path).GetComponent<T>(); }

    /// <summary>The hint hand is shown on its way from tutStartPos[n] to tutEndPos[n].</summary>
    protected static void AssertHint(int n)
    {
        Tutorial1.Tutorial t = Tutorial1.Tutorial.Instance;
        Vector3 hand = t.Hand.transform.position, a = t.tutStartPos[n].position, b = t.tutEndPos[n].position;
        Assert.True(t.Hand.activeSelf);
        Assert.Equal(Vector3.Distance(a, b), Vector3.Distance(a, hand) + Vector3.Distance(hand, b), 3);
    }
}
