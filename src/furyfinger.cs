/*
 * Pickup that makes the player furious, then plays its sound and explodes away.
 */
using UnityEngine;

public class furyfinger : basePowerup {

    void Activate()
    {
        GameObject.Find("DITO").SendMessage("getFurious");
        pickedUp();
        die();
    }
}
