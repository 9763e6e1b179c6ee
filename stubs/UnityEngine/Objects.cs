// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject, Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;
        private readonly int m_Id = ++s_NextId;
        private string m_Name = string.Empty;
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int GetInstanceID() { return m_Id; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_Destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object i_Other) { return this == (i_Other as Object) && (i_Other is Object || i_Other == null); }
        public override int GetHashCode() { return m_Id; }
        public override string ToString() { return string.Format("{0} ({1})", name, GetType().FullName); }

        public static void Destroy(Object i_Object, float i_Delay = 0f) { Engine.Destroy(i_Object, i_Delay); }
        public static void DontDestroyOnLoad(Object i_Object) { Engine.DontDestroyOnLoad(i_Object); }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (typeof(T) == typeof(GameObject))
                {
                    result.Add(go as T);
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    if (c is T && !c.m_Destroyed)
                    {
                        result.Add(c as T);
                    }
                }
            }
            return result.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Persistent;
        private Transform m_Transform;

        public int layer;
        /// <summary>
        /// Both are plain fields in this stub, so tag takes any string and layer takes any int.
        /// Unity throws when a tag is not defined in the tag manager and rejects a layer outside 0
        /// to 31.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string i_Name, params Type[] i_Components)
        {
            name = i_Name;
            bool isRect = Array.IndexOf(i_Components, typeof(RectTransform)) >= 0;
            m_Transform = isRect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.Register(this);
            foreach (Type type in i_Components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool i_Value)
        {
            if (m_ActiveSelf == i_Value || m_Destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = i_Value;
            if (was != activeInHierarchy)
            {
                Engine.ActiveChanged(this, !was);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// The type's attributes are not read, so components that RequireComponent names are not
        /// added as Unity adds them.
        /// </summary>
        public Component AddComponent(Type i_Type)
        {
            Component component = (Component)Activator.CreateInstance(i_Type, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            Engine.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() { return m_Transform.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool i_IncludeInactive = false) { return m_Transform.GetComponentsInChildren<T>(i_IncludeInactive); }
        public T[] GetComponents<T>() { return m_Transform.GetComponents<T>(); }

        /// <summary>
        /// Only the bare name is matched here, while Unity's GameObject.Find also accepts a path
        /// with '/' separators.
        /// </summary>
        public static GameObject Find(string i_Name)
        {
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.name == i_Name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public bool CompareTag(string i_Tag) { return m_GameObject.tag == i_Tag; }

        public T GetComponent<T>()
        {
            foreach (Component c in m_GameObject.m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type i_Type)
        {
            foreach (Component c in m_GameObject.m_Components)
            {
                if (i_Type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in m_GameObject.m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    result.Add((T)(object)c);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool i_IncludeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(i_IncludeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool i_IncludeInactive = false)
        {
            List<T> result = new List<T>();
            collect(transform, i_IncludeInactive, result);
            return result.ToArray();
        }

        private static void collect<T>(Transform i_Transform, bool i_IncludeInactive, List<T> o_Result)
        {
            if (!i_IncludeInactive && !i_Transform.gameObject.activeInHierarchy)
            {
                return;
            }
            o_Result.AddRange(i_Transform.GetComponents<T>());
            for (int i = 0; i < i_Transform.childCount; i++)
            {
                collect(i_Transform.GetChild(i), i_IncludeInactive, o_Result);
            }
        }

        /// <summary>
        /// Inactive GameObjects are searched too, whereas Unity's GetComponentInParent skips them
        /// unless asked to include inactive ones.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null && !found.Equals(null))
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator i_Routine) { return Engine.StartCoroutine(this, i_Routine); }
        public void Invoke(string i_MethodName, float i_Time) { Engine.Invoke(this, i_MethodName, i_Time); }
        public void CancelInvoke(string i_MethodName) { Engine.CancelInvoke(this, i_MethodName); }
        public bool IsInvoking(string i_MethodName) { return Engine.IsInvoking(this, i_MethodName); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T instance = (T)Activator.CreateInstance(typeof(T), true);
            instance.name = typeof(T).Name;
            return instance;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition = Vector3.zero;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
        public int childCount { get { return m_Children.Count; } }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 i_Point) { return position + rotation * Vector3.Scale(lossyScale, i_Point); }

        public Vector3 InverseTransformPoint(Vector3 i_Point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (i_Point - position);
            Vector3 scale = lossyScale;
            return new Vector3(safeDivide(local.x, scale.x), safeDivide(local.y, scale.y), safeDivide(local.z, scale.z));
        }

        private static float safeDivide(float a, float b) { return Math.Abs(b) < 1e-8f ? 0f : a / b; }

        public void SetParent(Transform i_Parent) { SetParent(i_Parent, true); }

        public void SetParent(Transform i_Parent, bool i_WorldPositionStays)
        {
            if (i_Parent == m_Parent)
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = i_Parent;
            if (i_Parent != null)
            {
                i_Parent.m_Children.Add(this);
            }
            if (i_WorldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
                m_LocalScale = new Vector3(safeDivide(worldScale.x, parentScale.x), safeDivide(worldScale.y, parentScale.y), safeDivide(worldScale.z, parentScale.z));
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                Engine.ActiveChanged(gameObject, !wasActive);
            }
        }

        public Transform GetChild(int i_Index) { return m_Children[i_Index]; }

        public int GetSiblingIndex() { return m_Parent == null ? Engine.RootIndex(this) : m_Parent.m_Children.IndexOf(this); }

        /// <summary>
        /// This stub leaves a root transform where it is, unlike Unity, which reorders it among the
        /// scene's root objects.
        /// </summary>
        public void SetSiblingIndex(int i_Index)
        {
            if (m_Parent == null)
            {
                return;
            }
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Mathf.Clamp(i_Index, 0, m_Parent.m_Children.Count), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        /// <summary>
        /// Only direct children are checked, by exact name, whereas Unity's Transform.Find also
        /// follows '/'-separated paths.
        /// </summary>
        public Transform Find(string i_Name)
        {
            foreach (Transform child in m_Children)
            {
                if (child.name == i_Name)
                {
                    return child;
                }
            }
            return null;
        }

        public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// The getter and setter use localPosition x and y directly and ignore anchors and pivot,
        /// which Unity uses to place anchoredPosition.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
