/*
 * Lazily creates one T with its parameterless constructor. Double-checked locking on a private
 * object makes concurrent first calls share a single instance.
 */
using UnityEngine;

/// <summary>
/// 单例类模式
///<para> 用于不继承MonoBehaviour的其他逻辑类</para>
///<para>继承自这个类的子类可以直接使用T.Instance来访问子类的公共函数以及成员变量，但是T类中必须含有一个无参的构造函数</para>  
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingletonNormal<T> where T : class,new()  //需要有无参构造函数
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            // The outer check avoids locking once the instance exists. The inner check stops a
            // thread that waited on the lock from creating a second instance.
            if (_instance == null)
            {
                lock (locker)//线程锁
                {
                    if (_instance == null)
                    {
                        _instance = new T();
                    }
                }
            }
            return _instance;
        }
    }
    private static readonly object locker = new object(); //线程锁以及支持线程安全
}
