using UnityEngine;

public class screenshake : MonoBehaviour {

    Vector3 restPos;
    float shake;

    void Start()
    {
        restPos = transform.position;
    }

    void setScreenshake(float strength)
    {
        // A weaker call keeps a stronger shake going.
        shake = Mathf.Max(shake, strength);
    }

    void Update()
    {
        // Strength 3 dies away in half a second, and moves the camera up to 0.3 units.
        shake = Mathf.Max(shake - Time.deltaTime * 6, 0);
        transform.position = restPos + (Vector3)(Random.insideUnitCircle * shake * 0.1f);
    }
}
