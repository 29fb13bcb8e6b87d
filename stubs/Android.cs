// Stand-in for the Android side (AndroidJavaClass, AndroidJavaObject): no Java runs here, so each
// call writes one log line that names it and its arguments.
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("AndroidJavaObject.GetStatic(" + className + ", " + fieldName + ")");
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject.Call(" + string.Join(", ", new object[] { methodName }.Concat(args)) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
