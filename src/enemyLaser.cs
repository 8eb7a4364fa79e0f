/*
 * Stationary aim-then-fire ray attack that finds the Player-tagged object at start. Once shotTime
 * passes shotRate, Update schedules aiming, a white ray at two seconds, firing at three and
 * shut-off after rayDuration more. While shooting, shootRay runs every frame, turns the ray by up
 * to one degree of jitter and sends getDamaged to every collider within 30 units along dir except
 * its own. After shut-off, setMove runs 2 to 4 seconds later and clears isIdle, which lets the
 * next cycle start.
 */
using UnityEngine;

public class enemyLaser : MonoBehaviour 
{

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

	public GameObject target;

	bool isMoving = true;
	// Use this for initialization
	void Start () 
	{
		ray = Instantiate(_ray,transform.position,Quaternion.identity,transform);
		ray.transform.localScale = Vector3.one + Vector3.right*30 + Vector3.up*2;
		ray.SetActive(false);
		target = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () 
	{
		shotTime += Time.deltaTime;

		ray.GetComponent<SpriteRenderer>().flipX = false;

		// isIdle is set from the end of aiming until setMove, so a second sequence can't begin
		// while one is running.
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
		Vector2 toPlayer = (target.transform.position - transform.position);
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
	}
}
