/*
 * Shared pickup behaviour: a shrunken collider, a sound on pickup, and removal that leaves an
 * explosion behind; convert swaps the pickup for a health pack.
 */
using UnityEngine;

public class basePowerup : MonoBehaviour {
    public GameObject explo;
    public AudioClip sound;
    public GameObject healthP;

    void Start()
    {
        GetComponent<BoxCollider2D>().size = Vector2.one * 0.5f;
    }

    public void pickedUp()
    {
        SoundManager.instance.PlaySingle(sound);
    }

    public void die()
    {
        Instantiate(explo, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    void convert()
    {
        // blastWave sends convert under the pow_blast perk; a pickup that is already a health
        // pack, or has no prefab set, stays as it is.
        if (healthP == null || GetComponent<healthPack>())
            return;

        Instantiate(healthP, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
