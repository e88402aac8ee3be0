// Stand-in for Unity's UI, event and input-event modules (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems). Nothing is drawn: texts and images keep what the game sets, AddListener
// stands for the Inspector's wiring, and the host presses a control by calling its handler.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) { calls += call; }
        public void Invoke() { calls?.Invoke(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) { calls += call; }
        public void Invoke(T0 arg0) { calls?.Invoke(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
    }
}

namespace UnityEngine.UI
{
    // There is no renderer, so nothing asks a Graphic for its mesh.
    public abstract class Graphic : MonoBehaviour
    {
        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public class VertexHelper
    {
        public void Clear() { }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        private float fill = 1;

        // Kept between 0 and 1, as Unity's Image keeps it.
        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Button : MonoBehaviour { }
}
