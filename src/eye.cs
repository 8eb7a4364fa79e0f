/*
 * Enemy that alternates between walking and standing, and while standing fires one of three bullet
 * patterns at the player. A repeating invoke toggles enemyMove's walking flag at an interval drawn
 * once from 3 to 6 seconds. Update advances shotTime and, when the enemy is stopped, calls shoot,
 * which starts a pattern only after more than shotPause seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class eye : MonoBehaviour 
{
	enemyMove move;
	public float shotSpeed = 2;
	public float shotRate = 1;
	public int shotBurst = 1;
	public float shotPause = 1;
	public float spreadAngle = 5;
	public int circleShots = 3;

	float shotTime;

	public GameObject bullet;
	public GameObject shotSmoke;
	public AudioClip shotSound;

	// Use this for initialization
	void Start () 
	{
		move = GetComponent<enemyMove>();
		InvokeRepeating("switchMove",0,Random.Range(3f,6f));
	}

	void shoot()
	{
		if(shotTime > shotPause)
		{
			// Two separate draws give the spread 30 percent of the time, single shots 0.7 × 0.3 =
			// 21 percent, and the circle the remaining 49 percent.
			if(Random.value < 0.3f)
				StartCoroutine("shootSpread");
			else if(Random.value < 0.3f)
				StartCoroutine("shootBullets");
			else
				StartCoroutine("shootCircle");
			shotTime = 0;
		}
	}

	void switchMove()
	{
		move.switchMove();
	}

	IEnumerator shootCircle()
	{
		for(int j = 0; j < shotBurst; j++)
		{
			Vector2 toPlayer = (move.player.position - transform.position);
			for(int i = 0; i < circleShots; i++)
			{
				// Each later volley of the circle turns by a further 5 degrees.
				shootBullet(Quaternion.Euler(0,0,(i - circleShots/2)*360/circleShots + j*5)*toPlayer);
			}
			yield return new WaitForSeconds(shotRate);
		}
		StopCoroutine("shootCircle");
	}

	IEnumerator shootSpread()
	{
		for(int i = 0; i < shotBurst; i++)
		{
			Vector2 toPlayer = (move.player.position - transform.position);
			shootBullet(Quaternion.Euler(0,0,(i - shotBurst/2)*spreadAngle)*toPlayer);
			yield return new WaitForSeconds(shotRate);
		}
		StopCoroutine("shootSpread");
	}

	IEnumerator shootBullets()
	{
		for(int i = 0; i < shotBurst; i++)
		{
			Vector2 dir = (move.player.position - transform.position);
			shootBullet(dir);
			yield return new WaitForSeconds(shotRate);
		}
		StopCoroutine("shootBullets");
	}

	void shootBullet(Vector2 dir)
	{

		Instantiate(shotSmoke,transform.position,Quaternion.identity);
		GameObject b = Instantiate(bullet,transform.position,Quaternion.identity);
		b.GetComponent<Rigidbody2D>().velocity = dir.normalized*shotSpeed;
		SoundManager.instance.PlaySingle(shotSound);
	}

	// Update is called once per frame
	void Update () 
	{
		shotTime += Time.deltaTime;
		if(!move.walking)
		{
			shoot();
		}
	}
}
