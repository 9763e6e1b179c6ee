// Stand-in for Unity's remote config service: values come from a JSON file that a setting names, and
// Completed is raised once, on the first frame after start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        /// <summary>
        /// Setting: the remote settings file. Unset, RemoteSettings.json beside the program.
        /// </summary>
        public const string k_FileSetting = "BOWLING_REMOTE_SETTINGS";

        private static Dictionary<string, JsonElement> s_Values = new Dictionary<string, JsonElement>();
        private static bool s_Fetched;

        public static event Action<bool, bool, int> Completed;

        static RemoteSettings()
        {
            Engine.OnReset += () =>
            {
                s_Fetched = false;
                s_Values = new Dictionary<string, JsonElement>();
                Completed = null;
            };
        }

        /// <summary>
        /// The first frame's fetch: reads the file and raises Completed, updated from the server when
        /// the file was read.
        /// </summary>
        internal static void Fetch()
        {
            if (s_Fetched)
            {
                return;
            }
            s_Fetched = true;
            string path = Environment.GetEnvironmentVariable(k_FileSetting);
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(AppContext.BaseDirectory, "RemoteSettings.json");
            }
            bool updated = false;
            try
            {
                s_Values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path));
                updated = true;
            }
            catch (Exception e)
            {
                Engine.Print("[RemoteSettings] not fetched: " + e.Message);
            }
            if (Completed != null)
            {
                Completed(updated, updated, updated ? 200 : 0);
            }
        }

        public static int GetInt(string i_Key, int i_Default = 0)
        {
            JsonElement value;
            return s_Values.TryGetValue(i_Key, out value) && value.ValueKind == JsonValueKind.Number ? value.GetInt32() : i_Default;
        }

        public static bool GetBool(string i_Key, bool i_Default = false)
        {
            JsonElement value;
            if (s_Values.TryGetValue(i_Key, out value) && (value.ValueKind == JsonValueKind.True || value.ValueKind == JsonValueKind.False))
            {
                return value.GetBoolean();
            }
            return i_Default;
        }

        public static string GetString(string i_Key, string i_Default = "")
        {
            JsonElement value;
            return s_Values.TryGetValue(i_Key, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : i_Default;
        }
    }
}
