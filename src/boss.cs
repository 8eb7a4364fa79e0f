/*
 * When die is received, spawns the drop prefab at the boss's position and plays its death sound.
 */
using UnityEngine;

public class boss : MonoBehaviour 
{
	public GameObject drop;
	public AudioClip deathSound;

	private void dropIt()
	{
		Instantiate(drop,transform.position,Quaternion.identity);
	}

	private void die()
	{
		dropIt();
		SoundManager.instance.PlaySingle(deathSound);
	}


}
