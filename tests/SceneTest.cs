using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starts the scene that example/ builds, with a save folder of its own, and plays it through the
/// example's commands.
/// </summary>
public abstract class SceneTest
{
    private static Host last;
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "cardgame-" + Guid.NewGuid());
    protected Host host;

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder);
        host = Start();
    }

    protected static Person person => Person.GetInstance();

    /// <summary>A new start, as the player's next run would make it.</summary>
    protected static Host Start()
    {
        last?.roots.ForEach(UnityEngine.Object.DestroyImmediate);
        MainController.instance = null;
        RoleDrag.instance = null;
        GameSaveManager.instance = null;
        return last = new Host();
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            StringWriter output = new StringWriter();
            host.Run(command, output);
            Assert.Equal("", output.ToString());
        }
    }

    /// <summary>Drags the hero onto the bottom row's card in each column given, a second each.</summary>
    protected void Take(params int[] columns)
    {
        foreach (int column in columns)
        {
            Run("drag " + (column * 330 - 330) + " -450", "wait 1");
        }
    }

    protected string Screen()
    {
        StringWriter output = new StringWriter();
        host.Run("show", output);
        return output.ToString();
    }

    /// <summary>What card i shows, one line each after its place.</summary>
    protected string Card(int index)
    {
        return Regex.Match(Screen(), "card " + index + " at [^\n]*\n(  [^\n]*\n)*").Value;
    }

    protected GameObject Find(string path)
    {
        return host.roots[0].transform.Find(path).gameObject;
    }

    protected string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }
}
