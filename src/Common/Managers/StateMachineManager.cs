using Common.Managers.States;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// A stack of states; only the top one is updated. Each state type is one component on this
    /// object, added on first use and reused after.
    /// </summary>
    public class StateMachineManager : Manager
    {
        private readonly List<BaseState> stack = new List<BaseState>();
        private readonly Dictionary<Type, BaseState> states = new Dictionary<Type, BaseState>();

        public BaseState TopState
        {
            get { return stack.Count > 0 ? stack[stack.Count - 1] : null; }
        }

        /// <summary>
        /// Bottom first.
        /// </summary>
        public IList<BaseState> Stack
        {
            get { return stack.AsReadOnly(); }
        }

        /// <summary>
        /// Finishes every state, top first, and starts T.
        /// </summary>
        public void SetState<T>(StartParameter parameter = null) where T : BaseState
        {
            while (stack.Count > 0)
            {
                Finish(Pop());
            }
            Begin<T>(parameter);
        }

        /// <summary>
        /// Freezes the top state and starts T over it.
        /// </summary>
        public void PushState<T>(StartParameter parameter = null) where T : BaseState
        {
            if (stack.Count > 0)
            {
                TopState.FreezeState();
            }
            Begin<T>(parameter);
        }

        /// <summary>
        /// Finishes the top state and unfreezes the one below. Nothing happens on an empty stack.
        /// </summary>
        public void PopState()
        {
            if (stack.Count == 0)
            {
                return;
            }
            Finish(Pop());
            if (stack.Count > 0)
            {
                TopState.UnfreezeState();
            }
        }

        /// <summary>
        /// Finishes the states above the topmost T and unfreezes it; the states in between are
        /// not unfrozen on the way.
        /// </summary>
        public void PopStatesUntil<T>() where T : BaseState
        {
            if (!stack.Exists(s => s is T))
            {
                Debug.LogWarning("PopStatesUntil: no " + typeof(T).Name + " in the stack");
                return;
            }
            if (TopState is T)
            {
                return;
            }
            while (!(TopState is T))
            {
                Finish(Pop());
            }
            TopState.UnfreezeState();
        }

        private void Update()
        {
            if (stack.Count > 0)
            {
                TopState.UpdateMachineState();
            }
        }

        private BaseState Pop()
        {
            var state = TopState;
            stack.RemoveAt(stack.Count - 1);
            return state;
        }

        private static void Finish(BaseState state)
        {
            state.StopAllCoroutines();
            state.FinishState();
            state.DestroyDependentObjects();
        }

        private void Begin<T>(StartParameter parameter) where T : BaseState
        {
            BaseState state;
            if (!states.TryGetValue(typeof(T), out state) || state == null)
            {
                state = gameObject.AddComponent<T>();
                states[typeof(T)] = state;
            }
            stack.Add(state);
            state.StartState(parameter);
        }
    }
}
