// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.SceneManagement: UI components hold
// their state for the host to print and press; the scene manager rebuilds a scene through the builder
// the host registered.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 i_Arg0);
    public delegate void UnityAction<T0, T1>(T0 i_Arg0, T1 i_Arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction i_Action) { m_Listeners.Add(i_Action); }
        public void RemoveListener(UnityAction i_Action) { m_Listeners.Remove(i_Action); }
        public void RemoveAllListeners() { m_Listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction listener in m_Listeners.ToArray())
            {
                listener();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> i_Action) { m_Listeners.Add(i_Action); }

        public void Invoke(T0 i_Arg)
        {
            foreach (UnityAction<T0> listener in m_Listeners.ToArray())
            {
                listener(i_Arg);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T0, T1>
    {
        private readonly List<UnityAction<T0, T1>> m_Listeners = new List<UnityAction<T0, T1>>();

        public void AddListener(UnityAction<T0, T1> i_Action) { m_Listeners.Add(i_Action); }

        public void Invoke(T0 i_Arg0, T1 i_Arg1)
        {
            foreach (UnityAction<T0, T1> listener in m_Listeners.ToArray())
            {
                listener(i_Arg0, i_Arg1);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Outline : Behaviour
    {
        public Color effectColor = Color.black;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public struct ColorBlock
    {
        public Color disabledColor;

        public static ColorBlock defaultColorBlock
        {
            get { return new ColorBlock { disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f) }; }
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// A press reaches the listeners only on an active, enabled and interactable button.
        /// </summary>
        public bool Press()
        {
            if (!isActiveAndEnabled || !interactable)
            {
                return false;
            }
            onClick.Invoke();
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        private static Scene s_Active;
        private static string s_Pending;

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// The host registers how to build each scene of the build.
        /// </summary>
        public static void Register(string i_Name, Action i_Builder) { s_Builders[i_Name] = i_Builder; }

        public static Scene GetActiveScene() { return s_Active; }

        /// <summary>
        /// As in the Player, the load happens at the end of the current frame.
        /// </summary>
        public static void LoadScene(string i_Name) { s_Pending = i_Name; }

        /// <summary>
        /// Loads at once; the host calls it for the first scene.
        /// </summary>
        public static void LoadSceneNow(string i_Name)
        {
            s_Pending = null;
            // A name that was never registered throws KeyNotFoundException here; Unity instead
            // logs an error and loads nothing.
            Engine.Load(s_Builders[i_Name]);
            s_Active = new Scene { name = i_Name };
            if (sceneLoaded != null)
            {
                sceneLoaded(s_Active, LoadSceneMode.Single);
            }
        }

        internal static void LoadPending()
        {
            if (s_Pending != null)
            {
                LoadSceneNow(s_Pending);
            }
        }

        internal static void Reset()
        {
            s_Pending = null;
            sceneLoaded = null;
        }
    }
}
