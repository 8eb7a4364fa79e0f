using UnityEngine;

public class mini : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Starts walking immediately since mini enemies have no switching timer.
		SendMessage("switchMove");
	}
}
