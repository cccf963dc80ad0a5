/*
 * Makes the handheld device vibrate through Unity's Handheld.Vibrate.
 */
using UnityEngine;

public static class Devices
{
    public static void VibrateCompat()
    {
        Handheld.Vibrate();
    }
}
