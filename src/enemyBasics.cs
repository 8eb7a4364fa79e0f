/*
 * Enemy that, while walking, steers its rigidbody straight at the object tagged Player each frame;
 * switchMove toggles walking and animation, and die spawns blood, raises the shared score and
 * removes itself.
 */
using UnityEngine;

public class enemyBasics : MonoBehaviour {
    public float speed = 1;
    public GameObject arrow, blood;
    [HideInInspector]
    public Transform player;
    [HideInInspector]
    public Rigidbody2D rb;
    sprite spr;
    [HideInInspector]
    public bool walking;
    public void Start() {
        player= GameObject.FindGameObjectWithTag("Player").transform;
        spr = GetComponent<sprite>();
        rb= GetComponent<Rigidbody2D>();
        // Parented to this enemy, so the arrow moves with it.
        Instantiate(arrow, transform.position, Quaternion.identity, transform);

    }
    public void Update() {
        if (walking) {
            var dir = player.position - transform.position;
            rb.velocity = dir.normalized * speed;
            // Zero horizontal velocity counts as not flipped.
            spr.flip = rb.velocity.x<0;

        }
    }
    public void switchMove() {
        walking=!walking;
        spr.walkin = walking;
        // Update only sets velocity while walking, so without this the enemy would keep drifting.
        if (!walking) rb.velocity = Vector2.zero;
    }
    void die() {
        Instantiate(blood, transform.position, Quaternion.identity);
        GameManager.instance.score++;
        Destroy(gameObject);
    }

}
