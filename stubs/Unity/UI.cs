// Stand-in for Unity: the UI components (UnityEngine.UI) and events (UnityEngine.Events).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class RawImage : Component
    {
        public Texture texture;
    }

    public class Scrollbar : Component
    {
        /// <summary>
        /// This is a plain field in this stub, with no 0–1 clamping and no change event, unlike
        /// Unity's Scrollbar.
        /// </summary>
        public float value;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T>(T arg);

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void RemoveAllListeners() => calls = null;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T>
    {
        private UnityAction<T> calls;

        public void AddListener(UnityAction<T> call) => calls += call;
        public void Invoke(T arg) => calls?.Invoke(arg);
    }
}
