/*
 * Enemy that toggles between walking toward the player and standing still. While standing it fires
 * bursts of shotBurst bullets, shotRate seconds apart, straight at the player. Update advances
 * shotTime and calls shoot when the enemy is stopped, which starts a burst only after more than
 * shotPause seconds since the last one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class gunno : MonoBehaviour 
{
	enemyMove move;
	public float shotSpeed = 2;
	public float shotRate = 1;
	public int shotBurst = 1;
	public float shotPause = 1;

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
			StartCoroutine("shootBullets");
			shotTime = 0;
		}
	}

	void switchMove()
	{
		move.switchMove();
	}

	IEnumerator shootBullets()
	{
		for(int i = 0; i < shotBurst; i++)
		{
			shootBullet();
			yield return new WaitForSeconds(shotRate);
		}
		StopCoroutine("shootBullets");
	}

	void shootBullet()
	{
		Instantiate(shotSmoke,transform.position,Quaternion.identity);
		// The direction is taken per bullet, so each shot in a burst aims at where the player is
		// now.
		Vector2 dir = (move.player.position - transform.position);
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
