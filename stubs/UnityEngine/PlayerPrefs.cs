// A plain stand-in for the Unity engine, written from the game's own calls; no engine is rebuilt here.
// Saved values in a plain text file, one "key type value" line each, so that they last between runs.
// The file is $UNITY_PLAYERPREFS, or playerprefs.txt in the working folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string path => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.txt";

        private static Dictionary<string, string> Read()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (!File.Exists(path)) return values;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split(' ', 2);
                if (parts.Length == 2) values[parts[0]] = parts[1];
            }
            return values;
        }

        private static void Set(string key, string value)
        {
            Dictionary<string, string> values = Read();
            values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> entry in values) lines.Add(entry.Key + " " + entry.Value);
            File.WriteAllLines(path, lines);
        }

        private static string Get(string key, string type)
        {
            return Read().TryGetValue(key, out string value) && value.StartsWith(type + " ") ? value.Substring(type.Length + 1) : null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value = Get(key, "int");
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "int " + value.ToString(CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string value = Get(key, "float");
            return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        // The shortest text that reads back as the same float, bit for bit.
        public static void SetFloat(string key, float value)
        {
            Set(key, "float " + value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void DeleteAll()
        {
            File.Delete(path);
        }
    }
}
