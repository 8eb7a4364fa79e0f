/*
 * Runs one round of the game. On load it sizes the orthographic camera to show levelWidth across,
 * finds the HUD and scene objects by name, and waits on the start screen. A press starts spawning
 * through Main's repeating invokes. While playing, presses drag the player object, and the score
 * and health bars are redrawn each frame. Health at zero ends the round and saves a better score
 * in PlayerPrefs, and the next press reloads scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; other scripts reach score, health and level size through it.
    /// </summary>
    public static GameManager instance = null;

    public float levelWidth = 16;
    /// <summary>
    /// Derived in Awake from levelWidth and the camera aspect; bullet reads it as its vertical
    /// bound.
    /// </summary>
    [HideInInspector] public float levelHeight;
    public int health = 3;
    public int maxHealth = 6;

    public int score;
    int highScore;
    Text text;
    RawImage healthbarRed;
    RawImage healthbarGreen;
    GameObject dito;
    GameObject start;
    GameObject skull;
    bool isTouchDown;
    Main main;

    void Awake()
    {
        // GetInt gives 0 when no best score has been saved yet.
        highScore = PlayerPrefs.GetInt("highscore");
        print(highScore);

        // Orthographic size is half the visible height, so width 16 at aspect 16/9 gives height 9
        // and size 4.5, which shows exactly levelWidth across.
        levelHeight = levelWidth / Camera.main.aspect;
        Camera.main.orthographicSize = levelHeight / 2;

        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        text = GameObject.Find("Text").GetComponent<Text>();
        healthbarRed = GameObject.Find("health_red").GetComponent<RawImage>();
        healthbarGreen = GameObject.Find("health_green").GetComponent<RawImage>();
        dito = GameObject.Find("DITO");
        start = GameObject.Find("START");
        skull = GameObject.Find("SKULL");
        cam = Camera.main;
        main = GameObject.Find("MAIN").GetComponent<Main>();

        skull.SetActive(false);
        isGameOver = false;
        // Mouse presses are ignored in Update until this 0.1 s countdown runs out, so a click
        // arriving right after a reload does not start a round at once.
        detectTouch = 0.1f;

        // Sets the radius shared by all bomb pickups, which the pow_BOMB perk in dito raises to 5;
        // it is a static, so it is set again on each scene load.
        bomb.radius = 4;
    }

    public void increaseScore(int i)
    {
        score += i;
    }

    void resetGame()
    {
        // Reloading scene 0 rebuilds the scene objects and runs Awake again, which clears score,
        // health and the player's perks.
        SceneManager.LoadScene(0);
    }

    void gameOver()
    {
        setHighScore();
        isGameOver = true;
        gameStarted = false;
        // Hides START and shows SKULL; the next press in Update then calls resetGame.
        start.SetActive(false);
        skull.SetActive(true);
    }

    void startGame()
    {
        // Once the round is over a press reloads instead of restarting.
        if (isGameOver) return;
        gameStarted = true;
        dito.SetActive(true);
        start.SetActive(false);
        skull.SetActive(false);
        // Each interval is drawn once here, not per spawn, so a round keeps one rate, for example
        // a unit every 2.1 s.
        main.InvokeRepeating("spawnUnit", 0f, Random.Range(1.5f, 2.5f));
        main.InvokeRepeating("spawnPowerup", 2, Random.Range(3f, 6f));
    }

    public void spawnMorePowerups()
    {
        // Cancelling first stops two pickup schedules from running side by side; the new one
        // starts after 1 s at a 1.5 to 3 s interval.
        main.CancelInvoke("spawnPowerup");
        main.InvokeRepeating("spawnPowerup", 1, Random.Range(1.5f, 3f));
    }

    public void setGamestate(bool started)
    {
        gameStarted = started;
    }

    public bool gameStarted;
    bool isGameOver;
    Camera cam;
    Vector3 touchPos;
    float detectTouch;

    public int dustCount;

    void Update()
    {
        // dito writes its health here after each hit, so reaching zero here ends the round.
        if (health <= 0)
        {
            gameOver();
        }

        if (detectTouch > 0)
        {
            detectTouch -= Time.deltaTime;
        }

        if (isGameOver)
        {
            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                resetGame();
            }
        }

        Vector3 mouse = Input.mousePosition;

        // Only the mouse test waits on detectTouch; a touch that begins counts at once.
        if ((detectTouch <= 0 && Input.GetMouseButtonDown(0)) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            if (!gameStarted)
            {
                startGame();
            }
            else {
                // The sprite is hidden while a press is held and shown again on release below.
                dito.GetComponentInChildren<SpriteRenderer>().enabled = false;
                touchPos = Camera.main.ScreenToWorldPoint(mouse);
                // A press more than 1 world unit from the player object damages it, so the player
                // must grab it near its centre.
                if (Vector2.Distance(touchPos, dito.transform.position) > 1)
                {
                    dito.SendMessage("getDamaged");
                }
            }
            isTouchDown = true;
        }
        
        if (gameStarted && !isGameOver)
        {
            if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
            {
                isTouchDown = false;
                dito.GetComponentInChildren<SpriteRenderer>().enabled = true;
            }
        }
        
        // Stops before the HUD work if either object has been destroyed.
        if (dito == null || start == null) return;

        if (gameStarted)
        {
            touchPos = Camera.main.ScreenToWorldPoint(mouse);
            if (isTouchDown)
            {
                // Adds 10 to the z the conversion returns, which carries the camera's depth.
                dito.transform.position = touchPos + Vector3.forward * 10;
            }
            
            // Health 0 to 3 fills the red bar and 4 to 6 the green one; with health 5, red is 3
            // (scale 1) and green is 2 (scale 0.67).
            int red = Mathf.Clamp(health, 0, 3);
            int green = Mathf.Clamp(health - 3, 0, 3);

            healthbarRed.rectTransform.localScale = new Vector3(red / 3f, 1, 1);
            healthbarGreen.rectTransform.localScale = new Vector3(green / 3f, 1, 1);

            text.rectTransform.anchoredPosition3D = Vector3.zero - Vector3.up * 25;
            text.text = score.ToString();
        }
        else if (isGameOver)
        {
            // On the end and start screens the text sits 200 units above its anchor; in play the
            // bare number sits 25 below.
            text.rectTransform.anchoredPosition3D = Vector3.zero + Vector3.up * 200;
            text.text = "SCORE: " + score;
        }
        else if (!isGameOver)
        {
            text.rectTransform.anchoredPosition3D = Vector3.zero + Vector3.up * 200;
            text.text = "HIGHSCORE: " + highScore;
        }
    }

    public void setHighScore()
    {
        // highScore itself is not updated, so the new best shows only after the reload reads it
        // again.
        if (score > highScore)
        {
            PlayerPrefs.SetInt("highscore", score);
        }
    }
}
