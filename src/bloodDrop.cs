/*
 * Makes a drop stretch upward over time at a random rate of 0 to 0.6 per second, added to its
 * starting scale.
 */
using UnityEngine;

public class bloodDrop : MonoBehaviour {
    float startTime;
    Vector3 startScale;
    float speed;

    void Start()
    {
        startTime = Time.time;
        startScale = transform.localScale;
        speed = Random.value * 0.6f;
    }

    void Update()
    {
        transform.localScale = startScale + Vector3.up * (Time.time - startTime) * speed;
    }
}
