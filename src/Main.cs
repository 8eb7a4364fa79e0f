/*
 * Copies a random enemy or powerup prefab to a random point in a rectangle centered on the origin,
 * sized by GameManager.instance's level width and height.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
    public GameObject[] enemies;
    public GameObject[] powerups;

    void spawnUnit()
    {
        Instantiate(enemies[Random.Range(0, enemies.Length)], randomPoint(), Quaternion.identity);
    }

    void spawnPowerup()
    {
        Instantiate(powerups[Random.Range(0, powerups.Length)], randomPoint(), Quaternion.identity);
    }

    Vector3 randomPoint()
    {
        float x = GameManager.instance.levelWidth / 2;
        float y = GameManager.instance.levelHeight / 2;
        return new Vector3(Random.Range(-x, x), Random.Range(-y, y), 0);
    }
}
