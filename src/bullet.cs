/*
 * Removes a bullet once it leaves the level bounds, and reverses its velocity when the player's
 * shield bounces it.
 */
using UnityEngine;

public class bullet : MonoBehaviour {
    Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {   
        // levelWidth is the full visible width and levelHeight the full height, so these bounds
        // lie well outside the view, such as x beyond ±16 with ±8 visible.
        if (transform.position.x > GameManager.instance.levelWidth || 
            transform.position.x < -GameManager.instance.levelWidth || 
            transform.position.y > GameManager.instance.levelHeight || 
            transform.position.y < -GameManager.instance.levelHeight)
        {
            die();
        }
    }

    void bounce()
    {
        rb.velocity *= -1;
    }

    void die()
    {
        Destroy(gameObject);
    }
}
