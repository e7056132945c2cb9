// Stand-in for the NiceVibrations haptics library: no device here; a vibration is printed.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        public static void Vibrate()
        {
            Debug.Log("NiceVibrations: the device vibrates");
        }

        public static void iOSInitializeHaptics()
        {
        }
    }
}
