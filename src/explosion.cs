/*
 * On creation drops a dust effect at its spot and raises GameManager's dust counter.
 */
using UnityEngine;

public class explosion : MonoBehaviour {
    
    public GameObject dust;

    void Start() {
        Instantiate(dust, transform.position, Quaternion.identity);
        GameManager.instance.dustCount++;
    }
}
