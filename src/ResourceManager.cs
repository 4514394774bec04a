/*
 * Lazily creates one persistent ResourceManager object that loads audio clips from Unity Resources
 * folders and frees unreferenced assets.
 */
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    static ResourceManager mInstance;
    public static ResourceManager Instance
    {
        get
        {
            // The first access builds the object and keeps it across scene loads.
            if (mInstance == null)
            {
                GameObject ob = new GameObject();
                ob.name = "ResourceManager";
                mInstance = ob.AddComponent<ResourceManager>();
                DontDestroyOnLoad(ob);
            }

            return mInstance;
        }
    }

    
        /// <summary>
        /// Loads an AudioClip synchronously whatever T is, then calls back within the same call,
        /// passing null when nothing matches the path.
        /// </summary>
        public void LoadAsset<T>(string path, System.Action<AudioClip> onComplete)
        {
            var obj = Resources.Load<AudioClip>(path);
           onComplete?.Invoke(obj);
        }


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Release(string v)
    {
        Resources.UnloadUnusedAssets();
    }
}
