/*
 * Gives each derived class one shared instance, stored as JSON in PlayerPrefs under the class's
 * full type name. The first read of Instance registers LitJson converters for float and decimal.
 * It then loads the stored JSON or builds a new default object. Save writes the current object
 * back, and Reset deletes the key so the next read starts fresh.
 */
using LitJson;
using System;
using UnityEngine;

public abstract class SavableSingleton<T> where T : SavableSingleton<T>, new()
{
    private static T instance;

    protected SavableSingleton() { }

    public static T Instance
    {
        get
        {
            if (instance == null)
            {

                //float や decimal を JSON に変換する際の例外処理
                JsonMapper.RegisterExporter<float>((float obj, JsonWriter writer) => writer.Write(System.Convert.ToDouble(obj)));
                JsonMapper.RegisterExporter<decimal>((decimal obj, JsonWriter writer) => writer.Write(System.Convert.ToString(obj)));

                JsonMapper.RegisterImporter<double, float>((double input) => System.Convert.ToSingle(input));
                JsonMapper.RegisterImporter<int, long>((int input) => System.Convert.ToInt64(input));
                JsonMapper.RegisterImporter<string, decimal>((string input) => System.Convert.ToDecimal(input));

                string str = PlayerPrefs.GetString(GetSaveKey());
                // PlayerPrefs returns an empty string for a missing key, so a class that was never
                // saved gets its constructor defaults.
                if (str.Length > 0)
                {
                    instance = JsonMapper.ToObject<T>(str);
                }
                else
                {
                    instance = new T();
                }
            }
            return instance;
        }
    }

    public void Save()
    {
        PlayerPrefs.SetString(GetSaveKey(), JsonMapper.ToJson(this));
        PlayerPrefs.Save();
    }

    // データを初期化する
    public void Reset()
    {
        PlayerPrefs.DeleteKey(GetSaveKey());
        instance = null;
    }

    private static string GetSaveKey()
    {
        return typeof(T).FullName;
    }
}
