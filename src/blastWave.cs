/*
 * Spreads an expanding ring from its position, hitting enemies and pickups on each frame as it
 * grows, then removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class blastWave : MonoBehaviour {
    
    void Start()
    {
        StartCoroutine("blastIt");
    }

    IEnumerator blastIt()
    {
        float radius = 0;
        // Growing 0.8 per frame from 0, the loop runs 38 frames before radius reaches 30.4.
        while (radius < 30)
        {
            RaycastHit2D[] colls = Physics2D.CircleCastAll(transform.position, radius, Vector2.zero);
            foreach (RaycastHit2D h in colls)
            {
                // Skips hits whose centre lies inside half the current radius; an object is struck
                // on every frame it sits between radius/2 and radius, so more than once as the
                // ring passes.
                if (Vector3.Distance(h.transform.position, transform.position) < radius/2)
                    continue;

                if (h.collider.tag == "enemy")
                {
                    h.collider.SendMessage("getDamaged");
                }
                if (h.collider.tag == "powerup")
                {
                    // With pow_blast the ring turns pickups into health packs instead of damaging
                    // them.
                    if (GameObject.Find("DITO").GetComponent<dito>().pow_blast)
                    {
                        h.collider.SendMessage("convert");
                    }
                    else
                    {
                        h.collider.SendMessage("getDamaged");
                    }
                }
            }
            radius += 0.8f;
            // Scales the object to twice the radius, matching the diameter of the cast circle.
            transform.localScale = Vector3.one * radius * 2;
            yield return null;
        }

        Destroy(gameObject);
    }
}
