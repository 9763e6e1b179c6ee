// Stand-in for the Easy Save 3 library: keys saved to and loaded from one JSON file in the save folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES3
{
    public const string k_FileName = "SaveFile.es3";

    private static string filePath { get { return Path.Combine(Application.persistentDataPath, k_FileName); } }

    private static Dictionary<string, JsonElement> read()
    {
        if (!File.Exists(filePath))
        {
            return new Dictionary<string, JsonElement>();
        }
        return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(filePath));
    }

    public static void Save<T>(string i_Key, T i_Value)
    {
        Dictionary<string, JsonElement> data = read();
        data[i_Key] = JsonSerializer.SerializeToElement(i_Value);
        File.WriteAllText(filePath, JsonSerializer.Serialize(data));
    }

    public static T Load<T>(string i_Key)
    {
        JsonElement element;
        // A missing file also gives KeyNotFoundException here, whereas Easy Save throws
        // FileNotFoundException.
        if (!read().TryGetValue(i_Key, out element))
        {
            throw new KeyNotFoundException(string.Format("Key \"{0}\" was not found in file \"{1}\"", i_Key, k_FileName));
        }
        return element.Deserialize<T>();
    }

    public static bool KeyExists(string i_Key) { return read().ContainsKey(i_Key); }
}
