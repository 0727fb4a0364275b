// A plain stand-in for Unity, not the engine: the application's settings and PlayerPrefs, which
// are kept in a file in the data folder.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string version { get; internal set; } = "";

        public static bool isEditor { get; internal set; }

        public static string persistentDataPath { get; internal set; } = "";

        /// <summary>
        /// The host's loop ends after the frame.
        /// </summary>
        public static void Quit()
        {
            // Unity ignores Quit in the editor; this stub only raises the host's flag, and does so
            // even when isEditor is true.
            EngineHost.QuitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        public static int GetInt(string theKey, int theDefaultValue)
        {
            return Load().TryGetValue(theKey, out int theValue) ? theValue : theDefaultValue;
        }

        public static void SetInt(string theKey, int theValue)
        {
            Dictionary<string, int> thePrefs = Load();
            thePrefs[theKey] = theValue;
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> theLines = new List<string>();
            foreach (KeyValuePair<string, int> thePref in thePrefs)
            {
                theLines.Add(thePref.Key + "=" + thePref.Value);
            }
            // Unity keeps PlayerPrefs changes in memory until Save or quitting, but this stub
            // rewrites the whole file on every SetInt.
            File.WriteAllLines(FilePath, theLines);
        }

        private static Dictionary<string, int> Load()
        {
            Dictionary<string, int> thePrefs = new Dictionary<string, int>();
            if (File.Exists(FilePath))
            {
                foreach (string theLine in File.ReadAllLines(FilePath))
                {
                    int theSplit = theLine.LastIndexOf('=');
                    thePrefs[theLine.Substring(0, theSplit)] = int.Parse(theLine.Substring(theSplit + 1));
                }
            }
            return thePrefs;
        }
    }
}
