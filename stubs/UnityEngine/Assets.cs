// Stand-in for the Unity engine's assets and render, audio and effect components: Material, Mesh, Sprite,
// Texture2D, renderers, LineRenderer, ParticleSystem, AudioClip, AudioSource, Gizmos and the inspector
// attributes. Nothing is drawn; what a player would hear or see is printed or kept for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        public Material() { }
        public Material(Material i_Source) { name = i_Source.name; foreach (var pair in i_Source.m_Colors) m_Colors[pair.Key] = pair.Value; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string i_Name, Color i_Color) { m_Colors[i_Name] = i_Color; }

        public Color GetColor(string i_Name)
        {
            Color color;
            return m_Colors.TryGetValue(i_Name, out color) ? color : Color.white;
        }
    }

    public class Mesh : Object
    {
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;

        public Texture2D(int i_Width, int i_Height) { width = i_Width; height = i_Height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        /// <summary>
        /// The pivot argument is ignored here, while Unity's sprite keeps it.
        /// </summary>
        public static Sprite Create(Texture2D i_Texture, Rect i_Rect, Vector2 i_Pivot)
        {
            return new Sprite { texture = i_Texture, rect = i_Rect, name = i_Texture.name };
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material[] m_Materials = { new Material() };

        public Material sharedMaterial
        {
            get { return m_Materials[0]; }
            set { m_Materials[0] = value; }
        }

        /// <summary>
        /// The first read gives the renderer its own copy, as Unity does.
        /// </summary>
        public Material material
        {
            get
            {
                if (!m_OwnMaterial)
                {
                    m_Materials[0] = new Material(m_Materials[0]);
                    m_OwnMaterial = true;
                }
                return m_Materials[0];
            }
            set { m_Materials[0] = value; }
        }

        private bool m_OwnMaterial;

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class LineRenderer : Renderer
    {
        private readonly List<Vector3> m_Positions = new List<Vector3>();

        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                while (m_Positions.Count < value)
                {
                    m_Positions.Add(Vector3.zero);
                }
                if (m_Positions.Count > value)
                {
                    m_Positions.RemoveRange(Math.Max(value, 0), m_Positions.Count - Math.Max(value, 0));
                }
            }
        }

        public void SetPosition(int i_Index, Vector3 i_Position) { m_Positions[i_Index] = i_Position; }
        public Vector3 GetPosition(int i_Index) { return m_Positions[i_Index]; }
    }

    public class ParticleSystem : Component
    {
        public struct TextureSheetAnimationModule
        {
            internal ParticleSystem m_System;

            public int rowIndex
            {
                get { return m_System.m_RowIndex; }
                set { m_System.m_RowIndex = value; }
            }
        }

        internal int m_RowIndex;

        public TextureSheetAnimationModule textureSheetAnimation { get { return new TextureSheetAnimationModule { m_System = this }; } }

        /// <summary>
        /// The stub only prints the system's name and simulates no particles.
        /// </summary>
        public void Play()
        {
            Engine.Print("[Particles] " + name);
        }

        public void Emit(int i_Count)
        {
            Engine.Print(string.Format("[Particles] {0} x{1}", name, i_Count));
        }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string i_Name)
        {
            return new AudioClip { name = i_Name };
        }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;

        /// <summary>
        /// i_VolumeScale is ignored here, while Unity scales the clip's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip i_Clip, float i_VolumeScale = 1f)
        {
            if (!mute && i_Clip != null && isActiveAndEnabled)
            {
                Engine.Print("[Sound] " + i_Clip.name);
            }
        }
    }

    /// <summary>
    /// Gizmos are drawn only in the editor's scene view; the Player draws none.
    /// </summary>
    public static class Gizmos
    {
        public static void DrawSphere(Vector3 i_Center, float i_Radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here, while Unity's attribute keeps it in its header field.
        /// </summary>
        public HeaderAttribute(string i_Header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string i_Tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type i_Type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string i_Name) { }
    }
}
