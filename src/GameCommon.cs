/*
 * Loads JSON configuration tables from the streaming assets jsons folder into integer-keyed
 * dictionaries. Each table is cached under a model name. GetModelByName checks the static cache
 * first and otherwise loads through LoadConfig, which holds a lock while parsing.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;
using ZGJson;
using System.Security.Cryptography;

public class GameCommon
{
    static string _assetsPath = Application.streamingAssetsPath;
    private static readonly object locker = new object();

    static Dictionary<string, object> _dicAllModels = null;


    public static void LoadConfig<T>(string fileName, out Dictionary<int, T> dic, bool isCustomPath = false)
    {
        lock (locker)
        {
            dic = new Dictionary<int, T>();
            string jsonContent = string.Empty;
            string fn = fileName;
            // With isCustomPath set, no file is read, so jsonContent stays empty and the
            // dictionary comes back empty.
            if (!isCustomPath)
            {
                fn = _assetsPath + "/jsons/" + fileName;
                jsonContent = DataModule.ReadJsonData(fn);
            }

            if (string.IsNullOrEmpty(jsonContent)) return;
            JsonObject root = SimpleJson.SimpleJson.DeserializeObject(jsonContent) as JsonObject;
            if (root != null)
            {
                foreach (var item in root.Keys)
                {
                    object value = new object();
                    root.TryGetValue(item, out value);
                    // Each top-level key must parse as an int. Every value is turned back into
                    // text and deserialized into T on its own.
                    T one = Json.Deserialize<T>(value.ToString());
                    dic.Add(int.Parse(item), one);
                }
            }
        }
    }

    public static Dictionary<int, T> GetModelByName<T>(string modelname,string path)
    {
        if ( _dicAllModels == null )
        {
            _dicAllModels = new Dictionary<string, object>();
        }
       
        Dictionary<int, T> jsons = new Dictionary<int, T>();
        if (_dicAllModels.ContainsKey(modelname))
        {
            object obj = null;
            _dicAllModels.TryGetValue(modelname, out obj);
            // A table cached under this name for a different T gives null from the as-cast.
            jsons = (obj as Dictionary<int, T>);
        }
        else
        {
            // An uncached name with an empty path returns a new empty dictionary and does not
            // cache it. A loaded table is cached even when empty.
            if (path != string.Empty)
            {
                LoadConfig<T>(path, out jsons);
                if (jsons != null)
                {
                    _dicAllModels.Add(modelname, jsons);
                }
            }
        }
      
       
        return jsons;
    }

    public  static  Dictionary<int, T> GetModelByName<T>(string modelname)
    {
        return GetModelByName<T>(modelname, string.Empty);


    }

}
