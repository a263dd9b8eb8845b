using System.Collections.Generic;
using UnityEngine;

namespace Common.Model
{
    /// <summary>
    /// The keys a module reads, each with its default value (int or float).
    /// </summary>
    public class ModelDescription
    {
        internal readonly Dictionary<string, float> defaults = new Dictionary<string, float>();

        public void AddDescription(string key, int defaultValue)
        {
            defaults[key] = defaultValue;
        }

        public void AddDescription(string key, float defaultValue)
        {
            defaults[key] = defaultValue;
        }
    }

    /// <summary>
    /// The values of the described keys. A key that was not described reads as 0.
    /// </summary>
    public class ModelSettings
    {
        private readonly Dictionary<string, float> values;

        public ModelSettings(ModelDescription description)
        {
            values = new Dictionary<string, float>(description.defaults);
        }

        public int GetInt(string key)
        {
            return Mathf.RoundToInt(GetFloat(key));
        }

        public float GetFloat(string key)
        {
            float value;
            if (!values.TryGetValue(key, out value))
            {
                Debug.LogWarning("Settings: no key " + key);
            }
            return value;
        }
    }
}
