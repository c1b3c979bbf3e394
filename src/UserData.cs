/*
 * Stores values in Unity PlayerPrefs as strings through DataValue; a missing key reads as empty,
 * and SetValue saves on each write.
 */
using UnityEngine;

public class UserData : Singleton<UserData> {
    public DataValue GetValue(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public DataValue GetValue(string key, DataValue defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public void SetValue(string key, DataValue value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}
