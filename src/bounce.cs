/*
 * Bobs an object above its parent along the absolute sine of time, shrinking a sibling shadow as
 * it rises.
 */
using UnityEngine;

public class bounce : MonoBehaviour {

    public float bounceSpeed = 1;
    public float bounceAmt = 1f;
    
    Vector3 startPos;
    float movement;
    float startTime;
    GameObject shadow;

    void Start()
    {
        shadow = transform.parent.Find("shadow").gameObject;
        startTime = Time.time;
    }

    void Update()
    {
        // Scale runs from 1 on the ground to 0.7 at the peak, using the previous frame's movement
        // since movement is updated after.
        shadow.transform.localScale = Vector3.one * (1 - movement * 0.3f);
        // The absolute sine repeats every π / bounceSpeed seconds, about 3.14 s at the default
        // speed of 1.
        movement = Mathf.Abs(Mathf.Sin((Time.time - startTime) * bounceSpeed));
        transform.position = transform.parent.position + Vector3.up * movement * bounceAmt;
    }
}
