using UnityEngine;

public class slimo : MonoBehaviour 
{
	enemyShoot eshoot;
	enemyMove move;


	public GameObject acid;

	// Use this for initialization
	void Start () 
	{
		move = GetComponent<enemyMove>();
		eshoot = GetComponent<enemyShoot>();
		// Starts with an immediate toggle to walking, then flips every 3 to 6 seconds.
		InvokeRepeating("switchMove",0,Random.Range(3f,6f));
	}
	
	void switchMove()
	{
		move.switchMove();
	}

	// Update is called once per frame
	void Update () 
	{
		// Shoots only while standing still.
		if(!move.walking)
		{
			eshoot.shoot();
		}
	}
}
