/*
 * A lazy accessor for a component type T. It returns the cached instance, otherwise the first T
 * found in the scene, otherwise a T added to a new GameObject named after the type. In the editor
 * outside play mode, the found or created component is destroyed and null is returned.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }

            if (instance == null)
            {
                GameObject obj = new GameObject(typeof(T).ToString());
                instance = obj.AddComponent<T>();
            }
            if (Application.isEditor && !Application.isPlaying)
            {
                Destroy(instance);
                instance = null;
            }
            return instance;
        }
    }

    protected void RemoveInstance()
    {
        Destroy(instance);
        instance = null;
    }

    public static bool exists
    {
        // Unlike Instance, this never searches for or creates a T.
        get { return instance != null; }
        // The setter discards any value, so exists only reflects the cached field.
        set { return; }
    }
}
