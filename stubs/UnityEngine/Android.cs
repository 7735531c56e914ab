// Stand-in for the phone's Android side as Unity reaches it (AndroidJavaClass, AndroidJavaObject): no Java,
// no ad network, no vibrator, no analytics. Each call is kept in log for the host to print; a call that asks
// (an ad ready, an ad watched) answers yes.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static List<string> log = new List<string>();

        public void Call(string methodName, params object[] args)
        {
            log.Add(methodName + "(" + string.Join(", ", args) + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return (T)(object)true;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName) where T : new()
        {
            return new T();
        }
    }
}
