/*
 * Shared movement and death for enemies. While walking, each frame sets the body's velocity
 * straight at the player at speed and flips the sprite when heading left; otherwise the body is
 * held still. Other scripts toggle or set walking, which is copied to the sprite's walkin flag.
 * die spawns scaled blood, adds one point and removes the enemy.
 */
using UnityEngine;

public class enemyMove : MonoBehaviour {
	
	public float speed = 1;

	[HideInInspector]
	public Transform player;

	[HideInInspector]
	public bool walking;

	public GameObject arrow;

	public GameObject blood;

	private float bloodSize = 1;

	Rigidbody2D rb;
	sprite spr;

	public AudioClip deathSound;

	// Use this for initialization
	void Start () 
	{
		if(GameObject.Find("DITO").GetComponent<dito>().pow_slow)
		{
			speed *= 0.5f;
		}

		player = GameObject.FindGameObjectWithTag("Player").transform;
		spr = GetComponent<sprite>();
		rb = GetComponent<Rigidbody2D>();
		bloodSize = transform.localScale.x;
		GameObject a = Instantiate(arrow,transform.position,Quaternion.identity,transform);
		// Cancels the parent's x scale so the arrow keeps its own size; a parent scaled 2 gives
		// the arrow 0.5.
		a.transform.localScale = Vector3.one/transform.localScale.x;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(walking)
		{
			Vector3 dirVel = (player.position - transform.position);
			rb.velocity = dirVel.normalized*speed;
			spr.flip = rb.velocity.x < 0;
		}
		else
		{
			rb.velocity = Vector2.zero;
		}
	}

	public void switchMove()
	{
		walking = !walking;
		spr.walkin = walking;
	}

	public void setMove(bool _move)
	{
		walking = _move;
		spr.walkin = walking;
	}

	void die()
	{
		GameObject b = Instantiate(blood,transform.position,Quaternion.identity);
		b.transform.localScale = Vector3.one*bloodSize;
		GameManager.instance.increaseScore(1);
		SoundManager.instance.PlaySingle(deathSound);
		Destroy(gameObject);
	}
}
