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

    static GameManager game => GameManager.instance;

    static string Do(params string[] lines) => string.Concat(lines.Select(Host.Do));

    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    static void Frame() => Do("wait 0.0167");

    static void Begin()
    {
        Do("wait 0.2", "press 800 450", "release");
        Main main = GameObject.Find("MAIN").GetComponent<Main>();
        main.CancelInvoke("spawnUnit");
        main.CancelInvoke("spawnPowerup");
        foreach (GameObject g in Tagged("enemy").Concat(Tagged("powerup")))
        {
            Object.Destroy(g);
        }
        Frame();
    }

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

    [Fact]
    public void RandomizeSfxPlaysOneOfItsClipsAtAPitchInRange()
    {
        AudioClip[] clips = { new AudioClip { length = 1 }, new AudioClip { length = 1 } };
        SoundManager.instance.lowPitchRange = 2;
        SoundManager.instance.highPitchRange = 3;
        SoundManager.instance.RandomizeSfx(clips);
        AudioSource source = SoundManager.instance.efxSources[0];
        Assert.Contains(source.clip, clips);
        Assert.InRange(source.pitch, 2, 3);
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void HitShakesTheCameraUntilItComesBackToRest()
    {
        Begin();
        Transform cam = Camera.main.transform;
        Vector3 rest = cam.position;
        Do("press 1500 450", "release");
        Camera.main.SendMessage("setScreenshake", 0.2f);
        Do("wait 0.3");
        Assert.NotEqual(rest, cam.position);
        Do("wait 0.3");
        Assert.Equal(rest, cam.position);
    }
}
