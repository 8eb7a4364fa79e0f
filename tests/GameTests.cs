using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Host.Start(1);
    }

    static string Do(params string[] lines) => string.Concat(lines.Select(Host.Do));

    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    [Fact]
    public void TapOnStartScreenStartsRunAndMainSpawns()
    {
        Assert.Contains("text \"HIGHSCORE: 0\"", Do("show"));
        Do("press 800 450", "release");
        Assert.Contains("START shown", Do("show"));
        Do("wait 0.2", "press 800 450", "wait 3");
        string screen = Do("show");
        Assert.Contains("text \"0\"", screen);
        Assert.Contains("START hidden  SKULL hidden  DITO shown", screen);
        Assert.True(Tagged("enemy").Count(g => g.GetComponent<enemyMove>()) >= 2);
        Assert.Contains("powerup ", screen);

        Host.Start(1);
        Do("touch 800 450", "lift");
        Assert.Contains("START hidden", Do("show"));
    }
}
