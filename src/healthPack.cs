/*
 * Timed pickup that heals on contact and expires on its own, later with the pow_healther perk. At
 * full health it scatters four random pickups instead, and with the perk it explodes as a bomb
 * when its time runs out.
 */
using UnityEngine;

public class healthPack : basePowerup {

    /// <summary>
    /// Prefabs picked at random when the player touches the pack at full health.
    /// </summary>
    public GameObject[] objs;

    void Start()
    {
        float time = 3;
        if (GameObject.Find("DITO").GetComponent<dito>().pow_healther)
        {
            time = 6;
        }
        // Expires after 3 s, or 6 s with pow_healther.
        Invoke("suicide", time);
    }

    void suicide()
    {
        if (GameObject.Find("DITO").GetComponent<dito>().pow_healther)
        {
            // Needs a bomb component on the same object; it is enabled here so its Activate goes
            // through.
            GetComponent<bomb>().enabled = true;
            GetComponent<bomb>().Activate();
        }
        SendMessage("die");
    }

    void Activate(GameObject sender)
    {
        // At the cap the pack turns into four pickups placed 2 units up, left, right and down.
        if (GameManager.instance.health >= GameManager.instance.maxHealth)
        {
            Instantiate(objs[Random.Range(0, objs.Length)], transform.position + Vector3.up * 2, Quaternion.identity);
            Instantiate(objs[Random.Range(0, objs.Length)], transform.position + Vector3.left * 2, Quaternion.identity);
            Instantiate(objs[Random.Range(0, objs.Length)], transform.position + Vector3.right * 2, Quaternion.identity);
            Instantiate(objs[Random.Range(0, objs.Length)], transform.position + Vector3.down * 2, Quaternion.identity);

            pickedUp();
            die();
            return;
        }

        Camera.main.SendMessage("setScreenshake", 0.5f);
        sender.SendMessage("getHealth");

        // With the perk the pack heals twice. getHealth still caps health at maxHealth.
        if (GameObject.Find("DITO").GetComponent<dito>().pow_healther)
        {
            sender.SendMessage("getHealth");
        }

        pickedUp();
        die();
    }
}
