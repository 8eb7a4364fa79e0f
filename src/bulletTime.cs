/*
 * A trigger on a child object that tells its parent setBulletTime true when an enemy enters and
 * false when one leaves.
 */
using UnityEngine;

public class bulletTime : MonoBehaviour 
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "enemy")
			transform.parent.SendMessage("setBulletTime",true);
	}
	private void OnTriggerExit2D(Collider2D other)
	{
		if(other.tag == "enemy")
			transform.parent.SendMessage("setBulletTime",false);
	}
}
