/*
 * Runs a boss through its enemyMove and enemyShoot components, firing whenever it stands still, or
 * at all times if shootsWhenMoving is set.
 */
using UnityEngine;

public class bossBase : MonoBehaviour 
{
	public float moveIntervalMin = 3, moveIntervalMax = 6;

	enemyShoot eshoot;
	enemyMove move;

	public bool shootsWhenMoving;
	public bool alwaysMove;

	// Use this for initialization
	void Start () 
	{
		move = GetComponent<enemyMove>();
		eshoot = GetComponent<enemyShoot>();
		if(!alwaysMove)
		{
			// The interval is drawn once here, so each boss toggles at one fixed pace between the
			// two bounds.
			InvokeRepeating("switchMove",0,Random.Range(moveIntervalMin,moveIntervalMax));
		} else
		{
			// One toggle from the initial stopped state leaves the boss walking for good.
			move.switchMove();
		}
	}
	
	void switchMove()
	{
		move.switchMove();
	}

	// Update is called once per frame
	void Update () 
	{
		if(!move.walking || shootsWhenMoving)
		{
			eshoot.shoot();	
		}
	}
}
