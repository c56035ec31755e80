// The engine's stand-in: the UI components, their events and the scene namespace. Text, Button
// and Toggle print their changes, as there is no screen to show them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public bool enabled = true;
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        string value = string.Empty;

        public string text
        {
            get => value;
            set
            {
                if (this.value == value) return;
                this.value = value;
                Engine.Print(gameObject.Path + ": " + value);
            }
        }
    }

    public class Button : Component
    {
        bool on = true;

        public UnityEvent onClick = new UnityEvent();

        public bool interactable
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                Engine.Print(gameObject.Path + (value ? ": on" : ": off"));
            }
        }
    }

    /// <summary>Setting a new isOn calls the onValueChanged listeners, as a click does.</summary>
    public class Toggle : Component
    {
        bool on;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A listener that throws is reported and the others still run.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public int listenerCount => calls.Count;

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
            {
                try { call(); } catch (Exception e) { Engine.Report(e); }
            }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public int listenerCount => calls.Count;

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in calls.ToArray())
            {
                try { call(arg0); } catch (Exception e) { Engine.Report(e); }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Here only because the scripts import the namespace; they load levels through Application.</summary>
    public static class SceneManager
    {
    }
}
