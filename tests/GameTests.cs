using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in keeps its state in static members.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes from a clean start, as a player types them.
public class GameTests : IDisposable
{
    public GameTests()
    {
        Program.Start();
    }

    public void Dispose()
    {
        Time.timeScale = 1;
    }

    static T Find<T>()
    {
        return Object.FindObjectsOfType<T>()[0];
    }

    [Fact]
    public void NewGameTellsTheOpeningAndGoesToTheTavern()
    {
        Program.Type("click 0");
        Program.Type("");
        Assert.Equal("A hero wakes far from home.", Find<DialogueManager>().textBox.text);
        Program.Type("Submit");
        Program.Type("Submit");
        Assert.Equal("Tavern", SceneManager.GetActiveScene().name);
    }
}
