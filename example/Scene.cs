/*
 * Creates every object of the level with AddComponent and field assignments, using small factories
 * for the shapes that repeat. Prefab flags an object so that it stays inert until something
 * instantiates a copy. Enemy gives the shared body (physics, movement, health and an art child)
 * that Spider, Slimo, Gunner, Mini, Laser and Boss extend. The factories read the static prefab
 * and sound fields, so Build must fill those before it makes enemies and powerups. The public
 * statics are reassigned on every build, so after a reload they point at the new objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Builds scene 0 in code, as the engine would load it: the camera, the HUD, DITO, MAIN with the
// prefabs, the sound manager and, last, the game manager. Art and sounds are blank placeholders.
public static class Scene
{
    public static GameObject start, skull, player, powers;
    public static Text text;
    public static RawImage red, green;
    public static CustomImageEffect effect;

    /// <summary>
    /// Shared between helper calls: Bullet, Enemy, Shooter, Gunner, Laser and Stock copy these
    /// references into components, so a helper that runs before its field is set stores the field's
    /// earlier value.
    /// </summary>
    static GameObject arrow, blood, ray, smoke, boom, bullet, bigBullet, healthPackPrefab;
    static AudioClip shot, pickup, death;

    /// <summary>
    /// Each name is used three ways: as a powerup object's name, as its activatePower.power and as
    /// the name of the icon texture Show prints. One POWERS slot is made per name, ten in all.
    /// </summary>
    static readonly string[] perks = { "pow_BOMB", "pow_BULLETTIME", "pow_ACID", "pow_SHIELD", "pow_MAGNET",
        "pow_HEALTHER", "pow_FURY", "pow_BLAST", "pow_SLOW", "pow_CASH" };

    public static void Build()
    {
        // The MainCamera tag is what Camera.main looks up.
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        effect = cam.AddComponent<CustomImageEffect>();
        effect.EffectMaterial = new Material();
        cam.AddComponent<screenshake>();

        text = new GameObject("Text").AddComponent<Text>();
        red = new GameObject("health_red").AddComponent<RawImage>();
        green = new GameObject("health_green").AddComponent<RawImage>();
        start = new GameObject("START");
        skull = new GameObject("SKULL");
        powers = new GameObject("POWERS");
        foreach (string perk in perks)
        {
            // Slots start with no texture, so Show lists none of them until one is assigned.
            new GameObject("slot", powers.transform).AddComponent<RawImage>();
        }

        shot = Sound("shot");
        pickup = Sound("pickup");
        death = Sound("death");
        arrow = Prefab("arrow");
        blood = Prefab("blood");
        blood.AddComponent<bloodDrop>();
        ray = Prefab("ray");
        smoke = Prefab("shotSmoke");
        GameObject dust = Prefab("dust");
        boom = Prefab("explosion");
        // dust can be reached only through this explosion field, not through a static.
        boom.AddComponent<explosion>().dust = dust;
        bullet = Bullet("bullet", 0.15f);
        bigBullet = Bullet("bigBullet", 0.3f);
        GameObject puddle = Prefab("acidPuddle");
        puddle.AddComponent<acidPuddle>();
        puddle.AddComponent<CircleCollider2D>();
        GameObject wave = Prefab("blastWave");
        wave.AddComponent<blastWave>();

        player = new GameObject("DITO") { tag = "Player" };
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>().radius = 0.3f;
        dito d = player.AddComponent<dito>();
        d.acidPuddle = puddle;
        d.pow_icons = perks.Select(p => new Texture { name = p }).ToArray();
        Art(new GameObject("sprite", player.transform));
        GameObject zone = new GameObject("bulletTime", player.transform);
        // The zone is a child with no Rigidbody2D of its own, so it moves with DITO; its radius is
        // 1.2, against the body's 0.3.
        zone.AddComponent<CircleCollider2D>().radius = 1.2f;
        zone.AddComponent<bulletTime>();

        Main main = new GameObject("MAIN").AddComponent<Main>();
        // Main picks from this array uniformly, so each of the eight kinds has a 1-in-8 chance per
        // spawn.
        main.enemies = new[] { Spider(), Slimo(), Gunner<gunno>("gunno"), Gunner<eye>("eye"), Mini(),
            Laser<crystalman>("crystalman", 1), Laser<enemyLaser>("laserTurret", 0), Boss(wave) };
        main.powerups = Powerups();

        new GameObject("SoundManager").AddComponent<SoundManager>();
        new GameObject("GameManager").AddComponent<GameManager>();
    }

    static AudioClip Sound(string name) => new AudioClip { name = name, length = 0.5f };

    static GameObject Art(GameObject g)
    {
        g.AddComponent<SpriteRenderer>().sprite = new Sprite();
        return g;
    }

    static GameObject Prefab(string name, string tag = "Untagged") => Art(new GameObject(name) { prefab = true, tag = tag });

    static GameObject Bullet(string name, float radius)
    {
        GameObject b = Prefab(name, "enemy");
        b.AddComponent<bullet>();
        b.AddComponent<healthManager>();
        b.AddComponent<Rigidbody2D>();
        b.AddComponent<CircleCollider2D>().radius = radius;
        return b;
    }

    static GameObject Enemy(string name, float speed)
    {
        // Unlike Prefab, this adds no SpriteRenderer to the root; the art sits on the body child,
        // where sprite.Start finds it along with bounce.
        GameObject e = new GameObject(name) { prefab = true, tag = "enemy" };
        e.AddComponent<Rigidbody2D>();
        e.AddComponent<CircleCollider2D>().radius = 0.4f;
        enemyMove move = e.AddComponent<enemyMove>();
        move.speed = speed;
        move.arrow = arrow;
        move.blood = blood;
        move.deathSound = death;
        e.AddComponent<healthManager>();
        e.AddComponent<sprite>();
        Art(new GameObject("body", e.transform)).AddComponent<bounce>();
        new GameObject("shadow", e.transform);
        return e;
    }

    static void Shooter(GameObject e, params string[] routines)
    {
        enemyShoot s = e.AddComponent<enemyShoot>();
        s.bullet = bullet;
        s.bigBullet = bigBullet;
        s.shotSmoke = smoke;
        s.shotSound = shot;
        // Every routine starts active and keeps the name it was given.
        s.shootRoutines = routines.Select(r => new enemyShoot.Routine { name = r, active = true }).ToArray();
    }

    static GameObject Spider()
    {
        GameObject e = Enemy("spider", 1.5f);
        Shooter(e, "shootBullets");
        e.AddComponent<spider>();
        return e;
    }

    static GameObject Slimo()
    {
        GameObject e = Enemy("slimo", 0.8f);
        Shooter(e, "shootSpread", "shootCircle");
        e.GetComponent<enemyShoot>().shotBurst = 3;
        e.AddComponent<slimo>();
        return e;
    }

    static GameObject Gunner<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject e = Enemy(name, 1);
        // dynamic binds these field names at run time for whichever type T is; a type lacking one
        // of them throws RuntimeBinderException during Build.
        dynamic g = e.AddComponent<T>();
        g.bullet = bullet;
        g.shotSmoke = smoke;
        g.shotSound = shot;
        return e;
    }

    static GameObject Mini()
    {
        GameObject e = Enemy("mini", 2);
        e.AddComponent<mini>();
        return e;
    }

    static GameObject Laser<T>(string name, float speed) where T : MonoBehaviour, new()
    {
        GameObject e = Enemy(name, speed);
        dynamic l = e.AddComponent<T>();
        l._ray = ray;
        l.raySpr = new Sprite();
        l.rayaimSpr = new Sprite();
        l.rayCol = new Color(1, 0, 0);
        return e;
    }

    static GameObject Boss(GameObject wave)
    {
        GameObject e = Enemy("boss", 0.5f);
        // Scale 2 also doubles the circle collider, from radius 0.4 to 0.8, because colliders use
        // the lossy scale.
        e.transform.localScale = Vector3.one * 2;
        e.GetComponent<healthManager>().health = 10;
        e.AddComponent<bossBase>();
        Shooter(e, "shootCircle", "shootBig");
        boss b = e.AddComponent<boss>();
        b.drop = wave;
        b.deathSound = death;
        return e;
    }

    static GameObject[] Powerups()
    {
        healthPack pack = Powerup<healthPack>("healthPack");
        healthPackPrefab = pack.gameObject;
        bomb packBomb = pack.gameObject.AddComponent<bomb>();
        // The bomb on the pack starts disabled, and Instantiate copies the enabled flag, so copies
        // of the pack start with it disabled too.
        packBomb.enabled = false;
        Stock(packBomb);
        GameObject[] kinds = { pack.gameObject, Powerup<furyfinger>("furyfinger").gameObject,
            Powerup<acid>("acid").gameObject, Powerup<bomb>("bomb").gameObject };
        // Skip(1) drops the pack itself, leaving furyfinger, acid and bomb.
        pack.objs = kinds.Skip(1).ToArray();
        // The result holds the four kinds above and then one activatePower per perk, fourteen in
        // all, so Main picks a given perk with a chance of 1 in 14.
        return kinds.Concat(perks.Select(p => { activatePower a = Powerup<activatePower>(p); a.power = p; return a.gameObject; })).ToArray();
    }

    static T Powerup<T>(string name) where T : basePowerup, new()
    {
        GameObject p = Prefab(name, "powerup");
        // Default size is 1 by 1, scaled with the object.
        p.AddComponent<BoxCollider2D>();
        p.AddComponent<healthManager>();
        T power = p.AddComponent<T>();
        Stock(power);
        return power;
    }

    static void Stock(basePowerup p)
    {
        p.explo = boom;
        p.sound = pickup;
        p.healthP = healthPackPrefab;
    }
}
