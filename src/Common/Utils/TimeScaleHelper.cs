/*
 * Reads and writes Unity's global time scale through one static property.
 */
using UnityEngine;

namespace Common.Utils
{
    public static class TimeScaleHelper
    {
        public static float value
        {
            get { return Time.timeScale; }
            set { Time.timeScale = value; }
        }
    }
}
