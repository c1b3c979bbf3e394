// Stand-in for the Unity engine (UnityEngine): PlayerPrefs. The values live in memory, read lazily from
// a plain text file under Application.persistentDataPath (one "int|string <tab> key <tab> value" a line)
// and written back by Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Values are read into sValues on first access and kept there. Save rewrites the whole file,
    /// and Forget drops the cache so that the next access reads the file again.
    /// </summary>
    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> sValues;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (sValues != null) return sValues;
                sValues = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return sValues;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[1]), value = Unescape(parts[2]);
                    if (parts[0] == "int") sValues[key] = int.Parse(value);
                    else sValues[key] = value;
                }
                return sValues;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void SetString(string key, string value) { Values[key] = value; }

        public static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
                text.Append(pair.Value is int ? "int" : "string").Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value.ToString())).Append('\n');
            File.WriteAllText(FilePath, text.ToString());
            // Unity's Save writes no log line; this one exists only in the stub.
            Console.WriteLine("[PlayerPrefs] Saved " + Values.Count + " keys to " + FilePath);
        }

        // Forgets the values in memory (they are read again from the file), and with deleteFile the file too.
        internal static void Forget(bool deleteFile)
        {
            sValues = null;
            if (deleteFile && File.Exists(FilePath)) File.Delete(FilePath);
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }
    }
}
