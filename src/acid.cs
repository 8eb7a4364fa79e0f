/*
 * Pickup that starts the player's acid trail, then plays its sound and explodes away.
 */
using UnityEngine;

public class acid : basePowerup {
    void Activate()
    {
        GameObject.Find("DITO").SendMessage("getAcid");
        pickedUp();
        die();
    }
}
