/*
 * Fires bullet patterns at the player from named routines chosen in the inspector. Start copies
 * every routine marked active into a list. Each shoot call, once more than shotPause seconds have
 * passed since the last one, starts one of them at random as a coroutine by name. Each routine
 * fires shotBurst volleys shotRate seconds apart and re-aims at the player before every volley;
 * Update only advances the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemyShoot : MonoBehaviour 
{
	public float shotSpeed = 2;
	public float shotRate = 1;
	public int shotBurst = 1;
	public float shotPause = 1;
	public float spreadAngle = 5;
	public int circleShots = 3;

	float shotTime;

	GameObject player;

	public GameObject bullet;
	public GameObject bigBullet;

	public GameObject shotSmoke;
	public AudioClip shotSound;

	[System.Serializable]
	public struct Routine
	{
		public string name;
		public bool active;
	}

	/// <summary>
	/// Each name must match one of the coroutine methods below, since shoot starts it by string.
	/// </summary>
	public Routine[] shootRoutines;
	List<Routine> activeShootRoutines;

	// Use this for initialization
	void Start () 
	{
		player = GameObject.FindGameObjectWithTag("Player");
		activeShootRoutines = new List<Routine>();
		for(int i = 0; i < shootRoutines.Length;i++)
		{
			if(shootRoutines[i].active)
				activeShootRoutines.Add(shootRoutines[i]);
		}
	}



	public void shoot()
	{
		if(shotTime > shotPause)
		{
			// At least one routine must be active: with an empty list the random index is 0 and
			// the lookup throws.
			StartCoroutine(activeShootRoutines[Random.Range(0,activeShootRoutines.Count)].name);
			shotTime = 0;
		}
	}

	IEnumerator shootCircle()
	{
		for(int j = 0; j < shotBurst; j++)
		{
			Vector2 toPlayer = (player.transform.position - transform.position);
			for(int i = 0; i < circleShots; i++)
			{
				// The integer part spreads shots evenly around a circle centred on the player;
				// with circleShots 3 it gives -120, 0 and 120 degrees, and each later volley adds
				// another spreadAngle.
				shootBullet(Quaternion.Euler(0,0,(i - circleShots/2)*360/circleShots + j*spreadAngle)*toPlayer);
			}
			yield return new WaitForSeconds(shotRate);
		}
		StopCoroutine("shootCircle");
	}

	IEnumerator shootSpread()
	{
		for(int i = 0; i < shotBurst; i++)
		{
			Vector2 toPlayer = (player.transform.position - transform.position);
			shootBullet(Quaternion.Euler(0,0,((i - shotBurst/2)*spreadAngle))*toPlayer);
			yield return new WaitForSeconds(shotRate);
		}
		StopCoroutine("shootSpread");
	}

	IEnumerator shootBullets()
	{
		for(int i = 0; i < shotBurst; i++)
		{
			Vector2 dir = (player.transform.position - transform.position);
			shootBullet(dir);
			yield return new WaitForSeconds(shotRate);
		}
		StopCoroutine("shootBullets");
	}

	IEnumerator shootBig()
	{
		for(int i = 0; i < shotBurst; i++)
		{
			Vector2 dir = (player.transform.position - transform.position);
			shootBigBullet(dir);
			yield return new WaitForSeconds(shotRate);
		}
		StopCoroutine("shootBig");
	}

	void shootBullet(Vector2 dir)
	{
		Instantiate(shotSmoke,transform.position,Quaternion.identity);
		GameObject b = Instantiate(bullet,transform.position,Quaternion.identity);
		b.GetComponent<Rigidbody2D>().velocity = dir.normalized*shotSpeed;
		SoundManager.instance.PlaySingle(shotSound);
	}

	void shootBigBullet(Vector2 dir)
	{
		Instantiate(shotSmoke,transform.position,Quaternion.identity);
		GameObject b = Instantiate(bigBullet,transform.position,Quaternion.identity);
		b.GetComponent<Rigidbody2D>().velocity = dir.normalized*shotSpeed;
		SoundManager.instance.PlaySingle(shotSound);
	}
	
	// Update is called once per frame
	void Update () 
	{
		shotTime += Time.deltaTime;
	}
}
