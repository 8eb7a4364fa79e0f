/*
 * Pickup that shakes the camera and grants the player the perk named in power, then plays its
 * sound and explodes away.
 */
using UnityEngine;

public class activatePower : basePowerup {
    
    /// <summary>
    /// Matched against the cases in dito.activatePower, such as pow_BOMB; a value with no case does
    /// nothing.
    /// </summary>
    public string power;

    void Activate(GameObject sender)
    {
        Camera.main.SendMessage("setScreenshake", 0.5f);
        GameObject.Find("DITO").SendMessage("activatePower", power);

        pickedUp();
        die();
    }
}
