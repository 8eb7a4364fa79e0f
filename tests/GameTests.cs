/*
 * Drives the game end to end through Host's text commands (wait, press, move, release, touch,
 * lift, key, show) and checks scene objects, GameManager state and the text that show returns.
 * xUnit builds a new GameTests for each test, so the constructor gives every test a fresh
 * PlayerPrefs file and a restarted Host. That state is static and shared between tests, which is
 * why the assembly attribute turns off parallel runs. Most tests call Begin first, then place
 * prefabs by name with Spawn or Pick and advance time with Frame or wait commands.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        // A new random file name means no high score survives from an earlier test, which is what
        // lets the first test expect HIGHSCORE: 0.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Host.Start(1);
    }

    static GameManager game => GameManager.instance;

    /// <summary>
    /// Runs each command in order and joins their outputs, so a show placed among other commands
    /// still yields its text.
    /// </summary>
    static string Do(params string[] lines) => string.Concat(lines.Select(Host.Do));

    /// <summary>
    /// 0.0167 s is about one frame at 60 frames a second.
    /// </summary>
    static void Frame() => Do("wait 0.0167");

    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>
    /// Taps the screen centre after 0.2 s. It then cancels Main's spawnUnit and spawnPowerup
    /// invocations and destroys every enemy and powerup already spawned, so each test controls
    /// exactly what is present. The closing Frame lets those destroys take effect before the test
    /// spawns its own objects.
    /// </summary>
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

    /// <summary>
    /// Searches Main's enemies and powerups lists by prefab name; First throws
    /// InvalidOperationException if no prefab has that name.
    /// </summary>
    static GameObject Prefab(string name)
    {
        Main main = GameObject.Find("MAIN").GetComponent<Main>();
        return main.enemies.Concat(main.powerups).First(p => p.name == name);
    }

    /// <summary>
    /// The two-argument Vector3 constructor leaves z at 0.
    /// </summary>
    static GameObject Spawn(string name, float x, float y) =>
        Object.Instantiate(Prefab(name), new Vector3(x, y), Quaternion.identity);

    /// <summary>
    /// Spawns at the origin and waits two frames for Dito to collect it; tests use this to hand
    /// Dito a powerup or perk, which only works because Dito starts at the origin after Begin.
    /// </summary>
    static void Pick(string name)
    {
        Spawn(name, 0, 0);
        Frame();
        Frame();
    }

    /// <summary>
    /// The Vector3 positions convert implicitly to Vector2, so z is ignored.
    /// </summary>
    static float Distance(GameObject g) => Vector2.Distance(g.transform.position, Scene.player.transform.position);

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

        // Restarts and checks that a touch and lift also leave the start screen, not only a mouse
        // press and release.
        Host.Start(1);
        Do("touch 800 450", "lift");
        Assert.Contains("START hidden", Do("show"));
    }

    [Fact]
    public void DragMovesDitoAndFarPressCostsHealth()
    {
        Begin();
        SpriteRenderer look = Scene.player.GetComponentInChildren<SpriteRenderer>();
        // While dragging, Dito's sprite is hidden; it shows again on release.
        Do("press 810 450", "move 1000 350");
        Assert.False(look.enabled);
        Assert.Equal(2, Scene.player.transform.position.x, 2);
        Assert.Equal(-1, Scene.player.transform.position.y, 2);
        Do("release");
        Assert.True(look.enabled);
        Assert.Equal(3, game.health);
        // A press far from Dito, at x = 1300 against the 800 centre, costs one health: 3 to 2.
        Do("press 1300 450", "release");
        Assert.Equal(2, game.health);
    }

    [Fact]
    public void HudFollowsScoreAndHealth()
    {
        Begin();
        // Two heals take health from 3 to 5; the one show line must reflect that together with a
        // score of 3.
        Scene.player.SendMessage("getHealth");
        Scene.player.SendMessage("getHealth");
        game.increaseScore(3);
        Frame();
        Assert.Contains("text \"3\"  red 1.00  green 0.67", Do("show"));
    }

    [Fact]
    public void EnemiesWalkTowardDitoAndStandInTurns()
    {
        Begin();
        string[] names = { "spider", "slimo", "gunno", "eye", "mini", "boss" };
        // Spawn x positions run -7, -4.2, -1.4, 1.4, 4.2 and 7, all at y = 4.
        GameObject[] enemies = names.Select((n, i) => Spawn(n, -7 + 2.8f * i, 4)).ToArray();
        float[] distances = enemies.Select(Distance).ToArray();
        bool[] stood = new bool[names.Length];
        Frame();
        for (int f = 0; f < 420; f++)
        {
            Frame();
            for (int i = 0; i < names.Length; i++)
            {
                bool hops = enemies[i].GetComponentInChildren<bounce>().enabled;
                if (f == 60)
                {
                    Assert.True(hops && Distance(enemies[i]) < distances[i]);
                    // flipX must be set exactly for i > 2, the three spawned at positive x (1.4,
                    // 4.2, 7).
                    Assert.Equal(i > 2, enemies[i].GetComponentInChildren<SpriteRenderer>().flipX);
                }
                // Records whether an enemy was ever neither walking nor hopping during the roughly
                // 7 s of 420 frames.
                stood[i] |= !enemies[i].GetComponent<enemyMove>().walking && !hops;
            }
        }
        // Every enemy except mini must have stood still at least once.
        Assert.Equal(names.Select(n => n != "mini"), stood);

        Pick("pow_SLOW");
        GameObject later = Spawn("spider", 5, 0);
        Frame();
        // After the SLOW perk, a newly spawned spider moves at half its prefab's speed.
        Assert.Equal(Prefab("spider").GetComponent<enemyMove>().speed / 2, later.GetComponent<enemyMove>().speed);

        later.GetComponent<enemyMove>().enabled = false;
        enemyBasics basics = later.AddComponent<enemyBasics>();
        basics.arrow = later.GetComponent<enemyMove>().arrow;
        Frame();
        // Calling switchMove twice with enemyMove disabled must leave the spider stopped, so its
        // position stays the same on the next frame.
        basics.switchMove();
        Frame();
        basics.switchMove();
        Vector3 stopped = later.transform.position;
        Frame();
        Assert.Equal(stopped, later.transform.position);
    }

    [Fact]
    public void ShootersSendBulletsTowardDitoThatGoPastTheBounds()
    {
        Begin();
        foreach (string name in new[] { "gunno", "eye", "spider", "slimo", "boss" })
        {
            Spawn(name, 6, 3);
            GameObject[] shots = { };
            // Waits up to 600 frames, about 10 s, for a bullet; bullets are found as enemy-tagged
            // objects with a bullet component.
            for (int f = 0; f < 600 && shots.Length == 0; f++)
            {
                Frame();
                shots = Tagged("enemy").Where(g => g.GetComponent<bullet>()).ToArray();
            }
            // A dot product above 0.99 between unit vectors means the shot flies within about 8
            // degrees of the line to Dito.
            Assert.Contains(shots, b => Vector2.Dot(b.GetComponent<Rigidbody2D>().velocity.normalized,
                ((Vector2)(Scene.player.transform.position - b.transform.position)).normalized) > 0.99f);
            foreach (GameObject g in Tagged("enemy"))
            {
                Object.Destroy(g);
            }
            Frame();
        }

        GameObject prefab = Prefab("gunno").GetComponent<gunno>().bullet;
        // One bullet spawns just beyond the bounds and one just inside: after a frame only the one
        // at 16.5 must be gone.
        GameObject outside = Object.Instantiate(prefab, new Vector3(16.5f, 0), Quaternion.identity);
        GameObject inside = Object.Instantiate(prefab, new Vector3(15.5f, 0), Quaternion.identity);
        Frame();
        Assert.True(outside == null);
        Assert.True(inside != null);
    }

    [Fact]
    public void LasersAimThenFireOnDitoThenRest()
    {
        Begin();
        foreach (string name in new[] { "laserTurret", "crystalman" })
        {
            GameObject shooter = Spawn(name, -7, 0);
            // Cumulative timeline after the spawn: the ray is still off at 3.9 s and on by 4.2 s.
            // Health is unchanged at 6.8 s and one lower by 7.2 s, and the ray is off again by 8.8
            // s.
            Do("wait 3.9");
            GameObject ray = shooter.transform.Find("ray(Clone)").gameObject;
            Assert.False(ray.activeSelf);
            Do("wait 0.3");
            Assert.True(ray.activeSelf);
            int health = game.health;
            Do("wait 2.6");
            Assert.Equal(health, game.health);
            Do("wait 0.4");
            Assert.Equal(health - 1, game.health);
            Do("wait 1.6");
            Assert.False(ray.activeSelf);
            Object.Destroy(shooter);
            // The extra second separates the two shooters' runs.
            Do("wait 1");
        }
    }

    [Fact]
    public void EnemyContactCostsOneHealthThenASecondOfFlicker()
    {
        // Before Begin, a turret on top of Dito costs no health.
        Spawn("laserTurret", 0, 0);
        Do("wait 0.5");
        Assert.Equal(3, game.health);
        Begin();
        Spawn("laserTurret", 0, 0);
        Frame();
        Assert.Equal(2, game.health);
        bool effect = Scene.effect.enabled;
        Frame();
        // The effect toggles from one frame to the next while Dito flickers.
        Assert.NotEqual(effect, Scene.effect.enabled);
        Do("wait 0.9");
        // About 1 s of protection follows the hit: health holds at 2 while the turret still
        // overlaps. By 1.1 s the flicker has stopped and a second hit takes health to 1.
        Assert.Equal(2, game.health);
        Assert.False(Scene.effect.enabled);
        Do("wait 0.2");
        Assert.Equal(1, game.health);
    }

    [Fact]
    public void KilledEnemyBleedsScoresAndSoundsAndTheBossDropsItsBlastWave()
    {
        Begin();
        GameObject spider = Spawn("spider", 5, 0);
        Frame();
        spider.SendMessage("getDamaged");
        Frame();
        Assert.True(spider == null);
        Assert.Equal(1, game.score);
        Assert.NotNull(GameObject.Find("blood(Clone)"));
        Assert.Equal("death", SoundManager.instance.efxSources[0].clip.name);

        GameObject boss = Spawn("boss", 5, 0);
        Frame();
        boss.SendMessage("getDamaged");
        boss.SendMessage("getDamaged");
        // The two hits sent in the same frame lower boss health only once, to 9; the nine hits
        // 1.02 s apart that follow finish it off.
        Assert.Equal(9, boss.GetComponent<healthManager>().health);
        for (int i = 1; i < 10; i++)
        {
            Do("wait 1.02");
            boss.SendMessage("getDamaged");
        }
        Frame();
        Assert.True(boss == null);
        // Score went from 1 to 2 when the boss died.
        Assert.Equal(2, game.score);
        Assert.NotNull(GameObject.Find("blastWave(Clone)"));
    }

    [Fact]
    public void HealthPackHealsOrScattersAtFullHealthAndGoesAfterThreeSeconds()
    {
        Begin();
        Pick("healthPack");
        Assert.Equal(4, game.health);
        Scene.player.SendMessage("getHealth");
        Scene.player.SendMessage("getHealth");
        Pick("healthPack");
        // Health goes from 3 to 4, then two heals reach 6; the next pack leaves health at 6.
        Assert.Equal(6, game.health);
        // At full health the pack instead leaves four powerups about 2 units from Dito.
        Assert.Equal(4, Tagged("powerup").Count(g => Distance(g) > 1.99f && Distance(g) < 2.01f));

        GameObject pack = Spawn("healthPack", 5, 3);
        // An uncollected pack still exists at 2.9 s and is gone by 3.1 s.
        Do("wait 2.9");
        Assert.True(pack != null);
        Do("wait 0.2");
        Assert.True(pack == null);
    }

    [Fact]
    public void HealtherPackHealsTwoLastsSixSecondsAndGoesOffAsABomb()
    {
        Begin();
        Pick("pow_HEALTHER");
        Pick("healthPack");
        // With the HEALTHER perk a pack heals two, 3 to 5, and an uncollected one lasts about 6 s.
        // When it goes it also destroys the acid 2 units away.
        Assert.Equal(5, game.health);
        GameObject pack = Spawn("healthPack", 5, 0);
        GameObject acid = Spawn("acid", 5, 2);
        Do("wait 5.9");
        Assert.True(pack != null);
        Do("wait 0.2");
        Assert.True(pack == null);
        Assert.True(acid == null);
    }

    [Fact]
    public void FuryDamagesTouchedEnemiesAtNoCostForThreeOrSixSeconds()
    {
        Begin();
        // Each loop starts with furyfinger and then waits until just before the fury ends: 2.8 s
        // without the FURY perk, 5.8 s with it, which the second loop picks up.
        foreach (string seconds in new[] { "2.8", "5.8" })
        {
            Pick("furyfinger");
            Do("wait " + seconds);
            GameObject enemy = Spawn("laserTurret", 0, 0);
            int health = game.health, score = game.score;
            Frame();
            Assert.True(enemy == null);
            Assert.Equal(health, game.health);
            Assert.Equal(score + 1, game.score);
            // After another 0.4 s the fury has ended, so contact costs health again.
            Do("wait 0.4");
            enemy = Spawn("laserTurret", 0, 0);
            Frame();
            Assert.Equal(health - 1, game.health);
            Object.Destroy(enemy);
            // The 1.1 s wait outlasts the one-second protection after the hit, before the next
            // loop.
            Do("wait 1.1");
            Pick("pow_FURY");
        }
    }

    static Collider2D[] Puddles() =>
        Physics2D.OverlapCircleAll(Scene.player.transform.position, 0.1f).Where(c => c.GetComponent<acidPuddle>()).ToArray();

    [Fact]
    public void AcidTrailsPuddlesThatHurtEnemiesStandingInThem()
    {
        Begin();
        GameObject enemy = Spawn("laserTurret", 0, 0.8f);
        Pick("acid");
        // Collecting acid next to the turret, 0.8 away, destroys it.
        Assert.True(enemy == null);
        Do("wait 5");
        int count = Puddles().Length;
        Do("wait 0.5");
        // The count stops growing after 5 s, and the 295–305 range brackets 300.
        Assert.Equal(count, Puddles().Length);
        Assert.InRange(count, 295, 305);

        Pick("pow_ACID");
        Pick("acid");
        Do("wait 10.5");
        // With the ACID perk the longer wait adds about 600 puddles, and the last one is scaled to
        // 1.5.
        Assert.InRange(Puddles().Length - count, 595, 605);
        Assert.Equal(1.5f, Puddles().Last().transform.localScale.x);
    }

    [Fact]
    public void BombHitsEnemiesAndPowerupsWithinItsRadiusOnly()
    {
        Begin();
        GameObject near = Spawn("laserTurret", 3.5f, 0), far = Spawn("laserTurret", 0, 4.7f);
        GameObject nearPowerup = Spawn("acid", -3, 0), farPowerup = Spawn("acid", -4.6f, 0);
        Frame();
        Pick("bomb");
        // The turret at 3.5 and the acid at 3 fall inside the plain bomb's radius; the turret at
        // 4.7 and the acid at 4.6 lie outside it.
        Assert.True(near == null && nearPowerup == null);
        Assert.True(far != null && farPowerup != null);
        Assert.True(game.dustCount >= 32);

        Pick("pow_BOMB");
        Pick("bomb");
        // With the BOMB perk the radius reaches the far pair too.
        Assert.True(far == null && farPowerup == null);
    }

    [Fact]
    public void BlastWaveHurtsEnemiesOrWithBlastTurnsPowerupsIntoHealthPacks()
    {
        Begin();
        GameObject wave = Prefab("boss").GetComponent<boss>().drop;
        GameObject enemy = Spawn("laserTurret", 6, 0), acid = Spawn("acid", 3, 3);
        Frame();
        // The wave lands at (3, 0): the turret at (6, 0) and the acid at (3, 3) are both 3 away.
        Object.Instantiate(wave, new Vector3(3, 0), Quaternion.identity);
        Do("wait 1");
        Assert.True(enemy == null && acid == null);
        Assert.Null(GameObject.Find("healthPack(Clone)"));

        Pick("pow_BLAST");
        acid = Spawn("acid", 3, 3);
        Frame();
        Object.Instantiate(wave, new Vector3(3, 0), Quaternion.identity);
        Do("wait 1");
        Assert.True(acid == null);
        // With the BLAST perk the acid becomes a health pack at its own position instead of just
        // vanishing.
        Assert.Equal(new Vector3(3, 3), GameObject.Find("healthPack(Clone)").transform.position);
    }

    [Fact]
    public void PerkAppliesOnceInTheFirstEmptySlotAndRShowsTheNextIcon()
    {
        Begin();
        Pick("pow_SHIELD");
        Pick("pow_SHIELD");
        Do("key R");
        // The second SHIELD pick adds no second entry; R shows the next icon, pow_BOMB.
        Assert.Contains("POWERS pow_SHIELD pow_BOMB\n", Do("show"));
    }

    [Fact]
    public void CashMakesPowerupsComeFaster()
    {
        Begin();
        Pick("pow_CASH");
        Do("wait 7.5");
        // At least three powerups appear within 7.5 s, even though Begin cancelled Main's powerup
        // spawning.
        Assert.True(Tagged("powerup").Length >= 3);
    }

    [Fact]
    public void BulletTimeSlowsTimeWhileAnEnemyIsClose()
    {
        Begin();
        GameObject enemy = Spawn("laserTurret", 1, 0);
        Do("wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Pick("pow_BULLETTIME");
        // With the perk, a turret 1 unit away slows time to 0.4; removing it restores 1.
        Assert.Equal(0.4f, Time.timeScale);
        Object.Destroy(enemy);
        Do("wait 0.1");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MagnetPullsPowerupsWithinFour()
    {
        Begin();
        GameObject near = Spawn("acid", 3, 0), far = Spawn("acid", 0, 4.4f);
        Do("wait 0.5");
        // Without the magnet, the acid 3 away stays at x = 3.
        Assert.Equal(3, near.transform.position.x, 3);
        Pick("pow_MAGNET");
        Do("wait 1");
        Assert.True(near.transform.position.x < 2);
        // With the perk, the acid at 3 is pulled below x = 2 within 1 s, while the one 4.4 away
        // does not move.
        Assert.Equal(4.4f, far.transform.position.y, 3);
    }

    static int Bounced()
    {
        GameObject prefab = Prefab("gunno").GetComponent<gunno>().bullet;
        // Thirty bullets start 1.5 units right of Dito and move left at 2 units a second. After 1
        // s the helper returns how many now move right, that is, bounced back.
        GameObject[] shots = Enumerable.Range(0, 30).Select(i => Object.Instantiate(prefab, new Vector3(1.5f, 0), Quaternion.identity)).ToArray();
        foreach (GameObject shot in shots)
        {
            shot.GetComponent<Rigidbody2D>().velocity = new Vector2(-2, 0);
        }
        Do("wait 1");
        return shots.Count(s => s.GetComponent<Rigidbody2D>().velocity.x > 0);
    }

    [Fact]
    public void ShieldBouncesSomeBulletsBack()
    {
        Begin();
        Assert.Equal(0, Bounced());
        Pick("pow_SHIELD");
        // With the shield, some bullets but not all must bounce, since the count must fall in
        // 1–29.
        Assert.InRange(Bounced(), 1, 29);
    }

    [Fact]
    public void GameOverShowsSkullSavesABeatenHighScoreAndATapRestarts()
    {
        Begin();
        game.increaseScore(2);
        // Three far presses take health from 3 to 0, alternating sides. Each 1.1 s wait outlasts
        // the one-second protection, so every press counts.
        foreach (string far in new[] { "press 1500 450", "press 100 450", "press 1500 450" })
        {
            Do(far, "release", "wait 1.1");
        }
        string screen = Do("show");
        Assert.Contains("text \"SCORE: 2\"", screen);
        Assert.Contains("SKULL shown", screen);
        // The score of 2 beat the fresh file's 0, so it is saved as the high score and shown on
        // the start screen after the tap.
        Assert.Equal(2, PlayerPrefs.GetInt("highscore"));
        Do("press 800 450", "release");
        Assert.Contains("text \"HIGHSCORE: 2\"", Do("show"));
    }

    [Fact]
    public void PlaySingleTakesAnIdleSourceAndDropsAClipWhenAllAreBusy()
    {
        AudioClip first = new AudioClip { length = 0.5f }, second = new AudioClip { length = 0.5f };
        AudioSource source = SoundManager.instance.efxSources[0];
        SoundManager.instance.PlaySingle(first);
        // Source 0 keeps the first clip, so the second is dropped while it plays.
        SoundManager.instance.PlaySingle(second);
        Assert.Same(first, source.clip);
        Do("wait 0.6");
        // After 0.6 s the 0.5 s first clip has finished, so source 0 takes the second clip.
        SoundManager.instance.PlaySingle(second);
        Assert.Same(second, source.clip);
    }

    [Fact]
    public void RandomizeSfxPlaysOneOfItsClipsAtAPitchInRange()
    {
        AudioClip[] clips = { new AudioClip { length = 1 }, new AudioClip { length = 1 } };
        // Pitch range set to 2–3 so the assertion can check the chosen pitch lies inside it.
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
        // The far press costs health first; then a 0.2 shake moves the camera off its rest
        // position. The camera must still be displaced 0.3 s later and back exactly at rest after
        // another 0.3 s.
        Camera.main.SendMessage("setScreenshake", 0.2f);
        Do("wait 0.3");
        Assert.NotEqual(rest, cam.position);
        Do("wait 0.3");
        Assert.Equal(rest, cam.position);
    }
}
