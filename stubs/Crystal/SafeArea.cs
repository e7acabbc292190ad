// Stand-in for an outside safe-area asset for Unity (Crystal.SafeArea), with the members the
// generated wrapper calls.
using UnityEngine;

namespace Crystal
{
    /// <summary>
    /// Safe-area helper: Sim picks a simulated notch device; IsNotchScreen tells whether the
    /// screen's safe area is smaller than the screen.
    /// </summary>
    public class SafeArea : MonoBehaviour
    {
        public enum SimDevice { None, iPhoneX, iPhoneXsMax }

        public SimDevice Sim = SimDevice.None;

        public static bool IsNotchScreen()
        {
            var area = Screen.safeArea;
            return area.width < Screen.width || area.height < Screen.height;
        }
    }
}
