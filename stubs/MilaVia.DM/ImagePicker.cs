// Stand-in of the MilaVia.DM device image picker: no picker is shown; it answers at once with the path in the setting UNITY_PICKED_IMAGE.
using System;
using UnityEngine;

namespace MilaVia.DM
{
    public static class ImagePicker
    {
        /// <summary>Opens the picker for target: it receives SendMessage("closeBrowser", path) with the picked path; nothing when UNITY_PICKED_IMAGE is unset (cancelled).</summary>
        public static void Open(GameObject target)
        {
            string path = Environment.GetEnvironmentVariable("UNITY_PICKED_IMAGE");
            if (string.IsNullOrEmpty(path) || target == null) return;
            target.SendMessage("closeBrowser", path, SendMessageOptions.DontRequireReceiver);
        }
    }
}
