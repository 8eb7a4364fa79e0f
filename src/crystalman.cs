/*
 * Enemy that walks toward the player, then stops to aim and fire a hitscan ray. Once shotTime
 * passes shotRate, Update schedules a timed sequence: aiming tracks the player, the ray turns
 * white at two seconds, fires at three seconds and stays on for rayDuration, and the enemy then
 * rests 2 to 4 seconds before walking again. The flags isAiming, isShooting, isIdle and isMoving
 * carry this sequence between Update and the invoked methods. Update passes isMoving to enemyMove
 * every frame.
 */
using UnityEngine;

public class crystalman : MonoBehaviour 
{
	enemyMove move;
	public float shotRate = 4;

	public GameObject _ray;
	GameObject ray;

	public float rayDuration = 1.5f;

	float shotTime;

	Vector2 dir;

	public Sprite raySpr;
	public Sprite rayaimSpr;

	public Color rayCol;

	bool isShooting;
	bool isAiming;
	bool isIdle;
	bool isMoving = true;
	// Use this for initialization
	void Start () 
	{
		move = GetComponent<enemyMove>();
		move.setMove(isMoving);
		ray = Instantiate(_ray,transform.position,Quaternion.identity,transform);
		ray.transform.localScale = Vector3.one + Vector3.right*30 + Vector3.up*2;
		ray.SetActive(false);
	}

	// Update is called once per frame
	void Update () 
	{
		shotTime += Time.deltaTime;

		ray.GetComponent<SpriteRenderer>().flipX = false;

		// isIdle stays set from the end of aiming until setMove runs, so a new sequence cannot
		// start while one is still under way.
		if(shotTime > shotRate && !isIdle && !isShooting && !isAiming)
		{
			isMoving = false;
			isAiming = true;
			Invoke("turnOffAim",2);
			Invoke("changeRayColor",2);
			Invoke("shootRay",3);
			Invoke("turnOffRay",3 + rayDuration);
		}

		if(isAiming)
			aim();
		if(isShooting)
			shootRay();

		move.setMove(isMoving);
	}

	void changeRayColor()
	{
		ray.GetComponent<SpriteRenderer>().color = Color.white;
	}

	void turnOffRay()
	{
		ray.SetActive(false);
		isIdle = true;
		isShooting = false;
		shotTime = 0;
		Invoke("setMove",Random.Range(2f,4f));
	}
	void turnOffAim()
	{
		isAiming = false;
		isIdle = true;
	}
	void aim()
	{
		isShooting = false;
		isAiming = true;
		Vector2 toPlayer = (move.player.position - transform.position);
		// Moves the aim 8 percent of the way toward the player each frame, so the ray trails a
		// moving player.
		dir = Vector2.Lerp(dir,toPlayer,0.08f);

		ray.GetComponent<SpriteRenderer>().sprite = rayaimSpr;
		ray.GetComponent<SpriteRenderer>().color = rayCol;
		ray.SetActive(true);
		ray.transform.rotation = Quaternion.Euler(0,0,Mathf.Rad2Deg*Mathf.Atan2(dir.y,dir.x));
	}
	void shootRay()
	{
		isAiming = false;
		isShooting = true;
		ray.GetComponent<SpriteRenderer>().sprite = raySpr;
		ray.transform.rotation = Quaternion.Euler(0,0,Mathf.Rad2Deg*Mathf.Atan2(dir.y,dir.x) + Random.value);
		RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position,dir,30);
		foreach(RaycastHit2D hit in hits)
		{
			if(hit.collider.gameObject != gameObject)
			{
				hit.collider.SendMessage("getDamaged");
			}
		}
		Camera.main.SendMessage("setScreenshake",0.2f);
	}

	void setMove()
	{
		isMoving = true;
		isIdle = false;
	}


	void switchMove()
	{
		print("ASDSD");
		move.switchMove();
	}
}
