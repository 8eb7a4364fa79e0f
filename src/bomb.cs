/*
 * Pickup that blasts an area: it scatters explosion effects inside and around a circle, damages
 * enemies and pickups within it, then removes itself.
 */
using UnityEngine;

public class bomb : basePowerup {

    /// <summary>
    /// Shared by all bombs: GameManager.Awake sets 4 and the pow_BOMB perk sets 5.
    /// </summary>
    public static float radius;

    public void Activate()
    {
        // healthPack.suicide enables this component before calling Activate; while disabled it
        // does nothing.
        if (!enabled) return;

        Vector2 center = transform.position;
        int count = 16;
        for (int i = 0; i < count; i++)
        {
            Instantiate(explo, center + Random.insideUnitCircle * radius, Quaternion.identity);
        }
        for (int i = 0; i < count; i++)
        {
            // Angles step by 2π/16 from the +y axis; i = 4 gives π/2 and the point (radius, 0),
            // right of the centre.
            Instantiate(explo, center + new Vector2(Mathf.Sin((float)i / count * Mathf.PI * 2) * radius, Mathf.Cos((float)i / count * Mathf.PI * 2) * radius), Quaternion.identity);
        }

        Camera.main.SendMessage("setScreenshake", 0.5f);
        
        RaycastHit2D[] colls = Physics2D.CircleCastAll(transform.position, radius, Vector2.zero);
        foreach (RaycastHit2D h in colls)
        {
            if (h.collider.tag == "enemy" || h.collider.tag == "powerup")
            {
                h.collider.SendMessage("getDamaged");
            }
        }

        pickedUp();
        die();
    }
}
