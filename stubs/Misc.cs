// Stand-ins for UnityEngine.Analytics, UnityStandardAssets.ImageEffects and Spine.Unity: plain
// replacements so the game's scripts run without Unity.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>Logs the event and its values ("analytics: NAME key=value, ...").</summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            StringBuilder line = new StringBuilder("analytics: " + customEventName);
            if (eventData != null)
            {
                string separator = " ";
                foreach (KeyValuePair<string, object> pair in eventData)
                {
                    line.Append(separator).Append(pair.Key).Append('=').Append(pair.Value);
                    separator = ", ";
                }
            }
            Debug.Log(line.ToString());
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>Values only (nothing is drawn).</summary>
    public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour
    {
        public float intensity;
        public float blur;
    }
}

namespace Spine.Unity
{
    /// <summary>Nothing of Spine is used; this type only makes the namespace exist.</summary>
    public static class NamespaceHolder
    {
    }
}
