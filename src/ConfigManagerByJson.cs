/*
 * Loads a TextAsset from Resources by path and parses its text into T with JsonUtility. A null or
 * empty path logs a warning and returns null.
 */
using UnityEngine;

public static class ConfigManagerByJson
{
    /// <summary>
    /// json解析
    /// </summary>
    public static T AnalysisJson<T>(string jsonPath) where T : class
    {
        if (string.IsNullOrEmpty(jsonPath))
        {
            Debug.LogWarning("jsonPath IsNullOrEmpty");
            return null;
        }
        T result = null;
        try
        {
            TextAsset stjson = Resources.Load<TextAsset>(jsonPath);
            result = JsonUtility.FromJson<T>(stjson.text);
        }
        catch
        {
            // If no TextAsset exists at the path, stjson is null, so reading its text throws and
            // ends up here. The caller sees only this message.
            throw new System.Exception("JSon解析出错！" + "ConfigManagerByJson/AnalysisJson");
        }
        return result;
    }
}
