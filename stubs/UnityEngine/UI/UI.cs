// Stand-in for Unity's UI module (Text, Image, Button, ScrollRect): nothing is drawn; the host reads and presses them.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<System.Action> m_Listeners = new List<System.Action>();

        public void AddListener(System.Action call)
        {
            m_Listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (System.Action call in m_Listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;

        /// <summary>
        /// StopMovement does nothing in this stub, while Unity's ScrollRect stops its scrolling
        /// motion.
        /// </summary>
        public void StopMovement()
        {
        }
    }
}
