using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// Base of the managers and their locator: Get gives the one T, made on its own persistent
    /// object the first time, and again after that object was destroyed.
    /// </summary>
    public abstract class Manager : MonoBehaviour
    {
        private static readonly Dictionary<Type, Manager> managers = new Dictionary<Type, Manager>();

        public static T Get<T>() where T : Manager
        {
            Manager manager;
            if (managers.TryGetValue(typeof(T), out manager) && manager != null)
            {
                return (T)manager;
            }

            // Registered before it wakes up, so a manager that asks for itself from its Awake
            // gets this one rather than a second.
            var holder = new GameObject(typeof(T).Name);
            holder.SetActive(false);
            DontDestroyOnLoad(holder);
            T created = holder.AddComponent<T>();
            managers[typeof(T)] = created;
            holder.SetActive(true);
            return created;
        }
    }
}
