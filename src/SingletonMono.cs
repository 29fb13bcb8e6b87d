/*
 * On the first Instance access, creates a GameObject named after T, marks it to persist across
 * scene loads and adds T to it. Later accesses return that component. An existing T placed in a
 * scene is not searched for.
 */
using UnityEngine;

/// <summary>
/// 单例模式 只能由Instance调用
/// <para>用于继承MonoBehaviour的需挂载在物体上的类</para>  
/// <para>继承自这个类的子类可以直接使用T.Instance来访问T的公共函数以及成员变量，但是T类中必须含有一个无参的构造函数。</para>  
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{

    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<T>();
            }
            return _instance;
        }
    }
}
