// Plain stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events,
// UnityEngine.Networking), written for this project: the built-in components and assets the
// scripts use, holding their state with Unity's names. Nothing is drawn, no physics runs and no
// sound plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; } = "";
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        /// <summary>
        /// Unity applies the force at the next physics step; this stub changes velocity at once,
        /// and in Force mode it scales the change by fixedDeltaTime.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force / mass : force * Time.fixedDeltaTime / mass;
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) =>
            angularVelocity += mode == ForceMode2D.Impulse ? torque / mass : torque * Time.fixedDeltaTime / mass;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        /// <summary>
        /// The body is empty here, so nothing plays; Unity plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.Networking
{
    // The scripts name this namespace in a using; nothing in it is called.
    public class UnityWebRequest { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => gameObject.EnsureRect();
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1f;
        /// <summary>
        /// The body is empty here; Unity resizes the RectTransform to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
        public void SetIsOnWithoutNotify(bool value) { on = value; }
    }
}
