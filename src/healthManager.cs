/*
 * Counts hits and sends die to the object when health reaches zero. After each hit the object
 * ignores getDamaged for one second and blinks, toggling visibility every 0.05 seconds until
 * Update sees that time run out.
 */
using UnityEngine;

public class healthManager : MonoBehaviour 
{
	public int health = 1;
	float invincible;
	SpriteRenderer spr;
	bool showSpr = true;
	// Use this for initialization
	void Start () 
	{
		spr = GetComponent<SpriteRenderer>();
	}

	void getDamaged()
	{
		if(invincible > 0)
			return;
		InvokeRepeating("toggleRenderer",0,0.05f);
		invincible = 1;
		health--;
		if(health <= 0)
		{
			SendMessage("die");
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		invincible -= Time.deltaTime;
		if(invincible <= 0)
		{
			CancelInvoke("toggleRenderer");
			showSpr = true;
		}

		if(spr != null)
			spr.enabled = showSpr;
	}

	void toggleRenderer()
	{
		showSpr = !showSpr;
	}
}
