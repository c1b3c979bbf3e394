/*
 * Keeps one static key/value table of settings in memory and stores it as an XML file under
 * Application.persistentDataPath. Initialize loads the file once and must run before Get if stored
 * values are wanted. Set, Remove and Clear change only memory; Save rewrites the whole file from
 * the table.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LBSetting
{
    protected static Dictionary<string, DataValue> mSettings = new Dictionary<string, DataValue>();

    protected static string s_setting_file_name = "Setting";

    protected static bool mIsInitialize = false;

    public static void Initialize()
    {
        if (mIsInitialize)
            return;

        // The flag is set before loading, so a load that throws is not retried by later calls.
        mIsInitialize = true;

        string settingName = Application.persistentDataPath + "/" + s_setting_file_name;
        if (File.Exists(settingName) == true)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(settingName);
            // Skips the first node, where Save writes the XML declaration, to reach the Setting
            // element.
            XmlNode root = doc.FirstChild.NextSibling;
            if (root.Name == "Setting")
            {
                root = root.FirstChild;
                while (root != null)
                {
                    // Add throws on a repeated Key attribute, and each Item needs both Key and
                    // Value attributes.
                    mSettings.Add(root.Attributes["Key"].Value, root.Attributes["Value"].Value);
                    root = root.NextSibling;
                }
            }
        }
    }

    public static void Set(string key, DataValue value)
    {
        if (mSettings.ContainsKey(key))
        {
            mSettings[key] = value;
        }
        else
        {
            mSettings.Add(key, value);
        }
    }

    public static void Remove(string key)
    {
        if (mSettings.ContainsKey(key))
            mSettings.Remove(key);
    }

    public static DataValue Get(string key)
    {
        // A missing key yields a DataValue holding the empty string, not null, so converting it to
        // a number or bool throws.
        string ret = string.Empty;
        if (mSettings.ContainsKey(key))
        {
            ret = mSettings[key];
        }
        return ret;
    }

    public static void Clear() { mSettings.Clear(); }

    public static void Save()
    {
        string settingName = Application.persistentDataPath + "/" + s_setting_file_name;

        XmlDocument doc = new XmlDocument();
        XmlNode root = doc.InsertBefore(doc.CreateXmlDeclaration("1.0", "UTF-8", null),doc.DocumentElement);
        root = doc.InsertAfter(doc.CreateElement("Setting"),root);

        foreach (KeyValuePair<string, DataValue> pair in mSettings)
        {
            XmlElement el = doc.CreateElement("Item");
            el.SetAttribute("Key", pair.Key);
            el.SetAttribute("Value", pair.Value);
            root.AppendChild(el);
        }
        doc.Save(settingName);
    }
}
