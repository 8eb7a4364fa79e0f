using UnityEngine;

public class acidPuddle : MonoBehaviour 
{
	SpriteRenderer spr;
	// Use this for initialization
	void Start () 
	{
		spr = GetComponent<SpriteRenderer>();
		// Enlarges the puddle by half when the DITO object's pow_acid flag is set; requires an
		// object named DITO to exist.
		if(GameObject.Find("DITO").GetComponent<dito>().pow_acid)
		{
			transform.localScale = Vector3.one*1.5f;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Flickers brightness each frame between 0.7 and 1.0 at a fixed hue.
		spr.color = Color.HSVToRGB(0.3722222f, 1, Random.value*0.3f + 0.7f);
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		// Damage is sent every physics step while overlapping; healthManager's invincibility
		// window limits how often it lands.
		if(other.tag == "enemy")
		{
			other.SendMessage("getDamaged");
		}
	}
}
