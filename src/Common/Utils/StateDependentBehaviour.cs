using Common.Managers.States;
using UnityEngine;

namespace Common.Utils
{
    public static class StateDependentBehaviour
    {
        /// <summary>
        /// go is destroyed when state finishes.
        /// </summary>
        public static void Add(GameObject go, BaseState state)
        {
            state.AddDependentObject(go);
        }
    }
}
