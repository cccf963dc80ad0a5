// Stand-in for the Unity engine: UnityEvent and UnityAction (UnityEngine.Events).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        /// <summary>
        /// Only listeners added in code run. Unity also runs persistent calls set in the inspector.
        /// </summary>
        public void Invoke()
        {
            foreach (var call in calls.ToArray())
                call();
        }
    }
}
