// Stand-in for Unity's UI components: they hold what a player would see, for the start to print.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1;
    }

    public class Slider : Behaviour
    {
        float current;

        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>Setting a different value tells the listeners, as dragging the slider does.</summary>
        public float value
        {
            get => current;
            set
            {
                // Unity's Slider clamps a new value to its minimum and maximum, 0 to 1 by default,
                // before comparing and notifying; this stub stores and reports any float as given.
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public class SliderEvent
        {
            readonly List<Action<float>> listeners = new List<Action<float>>();

            public void AddListener(Action<float> call) => listeners.Add(call);

            public void Invoke(float value)
            {
                foreach (Action<float> call in listeners.ToArray()) call(value);
            }
        }
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void RemoveAllListeners() => listeners.Clear();

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray()) call();
            }
        }
    }
}
