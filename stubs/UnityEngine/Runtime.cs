// Stand-in for the Unity engine's runtime services: Time, Screen, Input, Camera, Application, Debug,
// PlayerPrefs, Handheld and LayerMask. The host sets the input each frame; a setting gives the screen's size.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float fixedTime;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;

        internal static void BeginFrame(float i_DeltaTime)
        {
            deltaTime = i_DeltaTime;
            time += i_DeltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            time = deltaTime = fixedTime = 0f;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Setting: the device's screen in pixels as WIDTHxHEIGHT; unset, 1080x1920.
        /// </summary>
        public const string k_ScreenSetting = "BOWLING_SCREEN";

        /// <summary>
        /// Unlike Unity, which reports the real display, the stub reads the size from the
        /// BOWLING_SCREEN setting on every read. A value that is not in WIDTHxHEIGHT form throws.
        /// </summary>
        public static int width { get { return size(0, 1080); } }
        public static int height { get { return size(1, 1920); } }

        private static int size(int i_Index, int i_Default)
        {
            string setting = Environment.GetEnvironmentVariable(k_ScreenSetting);
            return string.IsNullOrEmpty(setting) ? i_Default : int.Parse(setting.Split('x')[i_Index]);
        }
    }

    public enum KeyCode
    {
        None,
        Escape,
        O,
        Q
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static bool s_MouseHeld;
        private static bool s_MouseDown;
        private static bool s_MouseUp;

        public static Vector3 mousePosition;

        /// <summary>
        /// The host presses a key for the coming frame.
        /// </summary>
        public static void PressKey(KeyCode i_Key) { s_KeysDown.Add(i_Key); }

        /// <summary>
        /// The host puts a finger (the mouse) down, moves it, or lifts it.
        /// </summary>
        public static void SetPointer(Vector3 i_Position, bool i_Held)
        {
            mousePosition = i_Position;
            if (i_Held && !s_MouseHeld)
            {
                s_MouseDown = true;
            }
            if (!i_Held && s_MouseHeld)
            {
                s_MouseUp = true;
            }
            s_MouseHeld = i_Held;
        }

        public static bool GetKeyDown(KeyCode i_Key) { return s_KeysDown.Contains(i_Key); }
        /// <summary>
        /// Only button 0 is ever reported here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int i_Button) { return i_Button == 0 && s_MouseDown; }

        internal static void EndFrame()
        {
            s_KeysDown.Clear();
            s_MouseDown = false;
            s_MouseUp = false;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Color backgroundColor = Color.black;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        private float tanHalfFov { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        public Ray ScreenPointToRay(Vector3 i_Position)
        {
            float x = (2f * i_Position.x / Screen.width - 1f) * tanHalfFov * aspect;
            float y = (2f * i_Position.y / Screen.height - 1f) * tanHalfFov;
            // The ray starts at the camera's position, whereas in Unity it starts on the near clip
            // plane.
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }

        public Vector3 WorldToScreenPoint(Vector3 i_Position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (i_Position - transform.position);
            if (Math.Abs(local.z) < 1e-6f)
            {
                return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            }
            float x = local.x / (local.z * tanHalfFov * aspect);
            float y = local.y / (local.z * tanHalfFov);
            return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, local.z);
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        /// <summary>
        /// Setting: the save folder. Unset, a dedicated folder .savedata under the working folder.
        /// </summary>
        public const string k_DataPathSetting = "BOWLING_DATA_PATH";

        /// <summary>
        /// Setting: "iPhone" makes the platform IPhonePlayer; otherwise Android.
        /// </summary>
        public const string k_PlatformSetting = "BOWLING_PLATFORM";

        public static int targetFrameRate;
        /// <summary>
        /// These are fixed values; in Unity they reflect the real editor state, play state and the
        /// project's version.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get { return "1.0"; } }
        public static bool QuitRequested;

        public static RuntimePlatform platform
        {
            get { return Environment.GetEnvironmentVariable(k_PlatformSetting) == "iPhone" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android; }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(k_DataPathSetting);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Directory.GetCurrentDirectory(), ".savedata");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// This only prints. Unity opens the address, and Unity's Quit ends the player instead of
        /// printing and setting QuitRequested.
        /// </summary>
        public static void OpenURL(string i_Url) { Engine.Print("[OpenURL] " + i_Url); }

        public static void Quit()
        {
            Engine.Print("[Quit]");
            QuitRequested = true;
        }
    }

    public static class Debug
    {
        private static readonly List<string> s_Lines = new List<string>();
        private static int s_LinesFrame = -1;

        /// <summary>
        /// The lines drawn by DrawLine during the last frame that drew any.
        /// </summary>
        public static List<string> Lines { get { return s_Lines; } }

        public static void Log(object i_Message) { Engine.Print("[Log] " + i_Message); }
        public static void LogError(object i_Message) { Engine.Print("[Error] " + i_Message); }
        public static void LogFormat(string i_Format, params object[] i_Args) { Log(string.Format(i_Format, i_Args)); }
        public static void LogErrorFormat(string i_Format, params object[] i_Args) { LogError(string.Format(i_Format, i_Args)); }
        public static void LogException(Exception i_Exception) { Engine.Print("[Exception] " + i_Exception); }

        public static void DrawLine(Vector3 i_Start, Vector3 i_End)
        {
            if (s_LinesFrame != Time.frameCount)
            {
                s_LinesFrame = Time.frameCount;
                s_Lines.Clear();
            }
            s_Lines.Add(i_Start + " -> " + i_End);
        }
    }

    /// <summary>
    /// Kept in memory for the run, as the scripts only set and clear them.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values last only for the process, whereas Unity writes them to disk so that they survive
        /// a restart.
        /// </summary>
        private static readonly Dictionary<string, string> s_Values = new Dictionary<string, string>();

        public static void SetString(string i_Key, string i_Value) { s_Values[i_Key] = i_Value; }

        public static void DeleteAll() { s_Values.Clear(); }
    }

    public static class Handheld
    {
        public static void Vibrate() { Engine.Print("[Vibrate]"); }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names by index, as the project's tag manager sets them.
        /// </summary>
        public static readonly string[] Names = new string[32];

        static LayerMask()
        {
            Names[0] = "Default";
            Names[1] = "TransparentFX";
            Names[2] = "Ignore Raycast";
            Names[4] = "Water";
            Names[5] = "UI";
        }

        public int value;

        public static int NameToLayer(string i_Name) { return Array.IndexOf(Names, i_Name); }
    }
}
