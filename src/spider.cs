using UnityEngine;

public class spider : MonoBehaviour 
{
	enemyShoot eshoot;
	enemyMove move;

	// Use this for initialization
	void Start () 
	{
		move = GetComponent<enemyMove>();
		eshoot = GetComponent<enemyShoot>();
		// Interval is rolled once, so spiders desynchronize with each other.
		InvokeRepeating("switchMove",0,Random.Range(3f,6f));
	}
	
	void switchMove()
	{
		move.switchMove();
	}

	// Update is called once per frame
	void Update () 
	{
		// Stands still to fire; enemyShoot limits the rate.
		if(!move.walking)
		{
			eshoot.shoot();
		}
	}
}
