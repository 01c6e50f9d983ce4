// Stand-in for the Unity engine's UI: UnityEngine.Events (UnityEvent with runtime listeners and the
// persistent ones a scene or prefab stores), UnityEngine.EventSystems (the pointer handlers) and
// UnityEngine.UI (Graphic, Image, Text, Button, Slider).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// Events run their persistent calls first, looked up by name through reflection when invoked,
    /// and then their runtime delegates. Both lists are copied before the loop, so a listener added
    /// or removed during an invoke counts from the next one. Button and Slider raise these events.
    /// </summary>
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<(Object target, string method, object[] args)> persistent = new List<(Object, string, object[])>();

        // What the editor stores when a listener is set in the inspector: a public method of an object, with its arguments.
        public void AddPersistentListener(Object target, string methodName, params object[] args)
        {
            persistent.Add((target, methodName, args));
        }

        protected void InvokePersistent(params object[] dynamicArgs)
        {
            foreach ((Object target, string method, object[] args) call in persistent.ToArray())
            {
                object[] args = call.args.Length > 0 ? call.args : dynamicArgs;
                MethodInfo m = call.target.GetType().GetMethods().First(x => x.Name == call.method && x.GetParameters().Length == args.Length);
                m.Invoke(call.target, args);
            }
        }

        // A copied object's event calls the copies of the objects its persistent listeners name.
        internal UnityEventBase CopyFor(IDictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach ((Object target, string method, object[] args) call in persistent)
                copy.persistent.Add((map.TryGetValue(call.target, out Object t) ? t : call.target, call.method,
                    call.args.Select(a => a is Object o && map.TryGetValue(o, out Object c) ? c : a).ToArray()));
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void RemoveAllListeners() { calls.Clear(); }

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> call in calls.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class UIBehaviour : MonoBehaviour
    {
        public bool IsDestroyed()
        {
            return this == null;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        Color _color = Color.white;
        bool _raycastTarget = true;

        public Color color { get { return _color; } set { _color = value; } }

        public bool raycastTarget { get { return _raycastTarget; } set { _raycastTarget = value; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        Sprite _sprite;

        public Sprite sprite { get { return _sprite; } set { _sprite = value; } }
    }

    public class Text : MaskableGraphic
    {
        string _text = string.Empty;
        Font _font;

        public string text { get { return _text; } set { _text = value ?? string.Empty; } }

        public Font font { get { return _font; } set { _font = value; } }
    }

    public class Selectable : UIBehaviour
    {
        bool _interactable = true;

        public bool interactable { get { return _interactable; } set { _interactable = value; } }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return _onClick; } set { _onClick = value; } }

        /// <summary>
        /// eventData is ignored, so the pointer button used makes no difference here; Unity's
        /// Button answers only the left button, and its interactable test also honours parent
        /// CanvasGroups.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
                onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        SliderEvent _onValueChanged = new SliderEvent();
        float _value;

        public SliderEvent onValueChanged { get { return _onValueChanged; } set { _onValueChanged = value; } }

        // Dragging the handle sets the value.
        public float value
        {
            get { return _value; }
            // Any value is stored as given; Unity's Slider clamps it to minValue..maxValue, and
            // rounds it when wholeNumbers is set, before this equality check.
            set
            {
                if (_value == value)
                    return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
