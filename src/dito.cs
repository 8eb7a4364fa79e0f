/*
 * Holds the player's own state: a health copy mirrored into GameManager, timed states counted down
 * in Update, and perk flags set once each by activatePower. Other scripts reach it by SendMessage:
 * pickups send activatePower, getAcid or getFurious, GameManager sends getDamaged, and health
 * packs send getHealth. Each frame Update applies active perks, such as slowing time near enemies
 * or pulling pickups in, and the trigger callbacks handle contact with enemies, bullets and
 * pickups.
 */
using UnityEngine;
using UnityEngine.UI;

public class dito : MonoBehaviour {

    /// <summary>
    /// Copied from GameManager in Start; each change is written back, since GameManager reads it
    /// for the bars and the game over check.
    /// </summary>
    int health;

    /// <summary>
    /// These count down in seconds in Update; any value above 0 means the state is active.
    /// </summary>
    float invincible;
    float furious;
    float acid;
    float furiousDuration = 3;
    float acidDuration = 5;

    CustomImageEffect imageEffect;

    public GameObject acidPuddle;

    bool bulletTime;
    bool pow_bulletTime;
    bool pow_magnet;
    [HideInInspector]
    public bool pow_healther;
    bool pow_shield;
    [HideInInspector]
    public bool pow_acid;
    bool pow_fury;
    bool pow_explo;
    [HideInInspector]
    public bool pow_blast;
    [HideInInspector]
    public bool pow_slow;
    bool pow_cash;

    public GameObject powerIcon;
    public Texture[] pow_icons;
    int icon;

    void Start()
    {
        imageEffect = Camera.main.GetComponent<CustomImageEffect>();

        health = GameManager.instance.health;
    }

    void Update()
    {
        // Each R press fills the next free icon slot with the next icon; once icon passes the last
        // texture, setPowIcon does nothing.
        if (Input.GetKeyDown(KeyCode.R))
        {
            setPowIcon(icon);
            icon++;
        }

        // Cleared each frame and set again only while an enemy is within 1.2 units, so time
        // returns to normal speed as soon as none is near.
        bulletTime = false;

        if (pow_bulletTime)
        {
            Collider2D[] coll = Physics2D.OverlapCircleAll(transform.position, 1.2f);
            foreach(Collider2D c in coll)
            {
                if(c.tag == "enemy")
                {
                    bulletTime = true;
                    break;
                }
            }
        }

        if (bulletTime)
        {
            Time.timeScale = 0.4f;
        }
        else {
            Time.timeScale = 1;
        }

        if (pow_magnet)
        {
            // Pulls pickups within 4 units toward the player by 0.02 units per frame, so the pull
            // speed follows the frame rate.
            Collider2D[] coll = Physics2D.OverlapCircleAll(transform.position, 4);
            foreach(Collider2D c in coll)
            {
                if(c.tag == "powerup")
                {
                    c.transform.Translate((-c.transform.position + transform.position).normalized * 0.02f);
                }
            }
        }

        if (invincible > 0)
        {
            invincible -= Time.deltaTime;
        }

        // A hit sets invincible to 1, so the effect flickers every frame for the first 0.3 s and
        // then stays off.
        if (invincible > 0.7f && imageEffect)
        {
            imageEffect.enabled = !imageEffect.enabled;
        }
        else if (imageEffect)
        {
            imageEffect.enabled = false;
        }

        if (furious > 0)
        {
            furious -= Time.deltaTime;
            // Shakes the camera on every frame of fury.
            Camera.main.SendMessage("setScreenshake", 0.2f);
        }

        if (acid > 0)
        {
            acid -= Time.deltaTime;
            // Leaves a puddle on every frame of acid, which lasts 5 s, or 10 s with the pow_ACID
            // perk.
            Instantiate(acidPuddle, transform.position, Quaternion.identity);
        }
    }
    
    void activatePower(string pow)
    {
        // furious and acid start the timed states at once; the pow_ cases grant perks for the rest
        // of the round, each taken once, and the setPowIcon argument picks its texture in
        // pow_icons.
        switch (pow)
        {
            case "furious":
                getFurious();
                break;
            case "acid":
                getAcid();
                break;
            case "pow_BOMB":
                // A perk already held returns before setPowIcon, so a second pickup of it adds no
                // icon.
                if (pow_explo) return;
                bomb.radius = 5;
                pow_explo = true;
                setPowIcon(0);
                break;
            case "pow_BULLETTIME":
                if (pow_bulletTime) return;
                pow_bulletTime = true;
                setPowIcon(1);
                break;
            case "pow_ACID":
                if (pow_acid) return;
                pow_acid = true;
                // Lengthens later acid trails, not one already running.
                acidDuration = 10;
                setPowIcon(2);
                break;
            case "pow_SHIELD":
                if (pow_shield) return;
                pow_shield = true;
                setPowIcon(3);
                break;
            case "pow_MAGNET":
                if (pow_magnet) return;
                pow_magnet = true;
                setPowIcon(4);
                break;
            case "pow_HEALTHER":
                if (pow_healther) return;
                pow_healther = true;
                setPowIcon(5);
                break;
            case "pow_FURY":
                if (pow_fury) return;
                pow_fury = true;
                furiousDuration = 6;
                setPowIcon(6);
                break;
            case "pow_BLAST":
                if (pow_blast) return;
                pow_blast = true;
                setPowIcon(7);
                break;
            case "pow_SLOW":
                if (pow_slow) return;
                pow_slow = true;
                setPowIcon(8);
                break;
            case "pow_CASH":
                if (pow_cash) return;
                pow_cash = true;
                // Swaps the pickup schedule for a faster one.
                GameManager.instance.spawnMorePowerups();
                setPowIcon(9);
                break;
        }
    }

    void setPowIcon(int i)
    {
        // An index past pow_icons is ignored.
        if (i >= pow_icons.Length)
            return;

        // The slots are the RawImages under POWERS; the first with no texture gets the icon, and
        // when all are filled the icon is dropped.
        RawImage[] imgs = GameObject.Find("POWERS").transform.GetComponentsInChildren<RawImage>();
        foreach (RawImage img in imgs)
        {
            if (img.texture == null)
            {
                img.texture = pow_icons[i];
                img.color = Color.white;
                break;
            }
        }
    }

    void getDamaged()
    {
        // Fury also makes the player immune, and hits before the round starts count for nothing.
        if (invincible > 0 || furious > 0 || !GameManager.instance.gameStarted)
            return;

        // One second of immunity after each hit, which also drives the flicker in Update.
        invincible = 1;

        health--;
        GameManager.instance.health = health;
        Camera.main.SendMessage("setScreenshake", 3f);
    }

    void getHealth()
    {
        // Capped at GameManager.maxHealth, which fills the two 3-point bars.
        if (health >= GameManager.instance.maxHealth)
            return;

        // Written back so the health bars show the gain.
        health++;
        GameManager.instance.health = health;
    }

    void getFurious()
    {
        furious = furiousDuration;
    }

    void getAcid()
    {
        acid = acidDuration;
    }

    void setBulletTime(bool t)
    {
        bulletTime = t;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // With the shield, each entering bullet has a one in three chance of being sent back along
        // its path.
        if (pow_shield && Random.value < 0.33f)
        {
            if (other.GetComponent<bullet>())
            {
                other.SendMessage("bounce");
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "enemy")
        {
            // Runs every physics step of contact: in fury the enemy is damaged each step, and
            // getDamaged below returns early because furious is above 0.
            if (furious > 0)
            {
                other.SendMessage("getDamaged");
                Camera.main.SendMessage("setScreenshake", 1f);
            }
            getDamaged();
        }
        if (other.tag == "powerup")
        {
            // Passes the player object so pickups such as healthPack can send getHealth back to
            // it.
            other.SendMessage("Activate", this.gameObject);
        }
    }
}
