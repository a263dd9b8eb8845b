using System.Collections.Generic;
using UnityEngine;

namespace Common.Managers.States
{
    /// <summary>
    /// A state of the StateMachineManager. It is updated only while it is the top state and not
    /// frozen.
    /// </summary>
    public abstract class BaseState : MonoBehaviour
    {
        private readonly List<GameObject> dependentObjects = new List<GameObject>();

        protected bool frozen { get; private set; }

        public virtual void StartState(StartParameter parameter)
        {
            frozen = false;
        }

        public virtual void UpdateMachineState()
        {
            if (!frozen)
            {
                UpdateState();
            }
        }

        public virtual void UpdateState()
        {
        }

        public virtual void FreezeState()
        {
            frozen = true;
        }

        public virtual void UnfreezeState()
        {
            frozen = false;
        }

        public virtual void FinishState()
        {
        }

        internal void AddDependentObject(GameObject go)
        {
            dependentObjects.Add(go);
        }

        /// <summary>
        /// Run by the state machine after FinishState, whatever the overrides do.
        /// </summary>
        internal void DestroyDependentObjects()
        {
            foreach (var go in dependentObjects)
            {
                if (go != null)
                {
                    Destroy(go);
                }
            }
            dependentObjects.Clear();
        }
    }
}
