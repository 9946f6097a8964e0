// Stand-in for UnityEngine.Events (engine): UnityAction delegates and UnityEvent runtime listener lists.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public partial class UnityEvent
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { _calls.Add(call); }

        public void RemoveAllListeners() { _calls.Clear(); }

        // Runs over a copy, so a listener may add or remove listeners while the event fires.
        public void Invoke()
        {
            foreach (var call in _calls.ToArray()) call();
        }
    }

    public partial class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { _calls.Add(call); }

        public void RemoveAllListeners() { _calls.Clear(); }

        public void Invoke(T0 arg0)
        {
            foreach (var call in _calls.ToArray()) call(arg0);
        }
    }
}
