/* Stand-in for the engine's bridge to Java objects on Android. There is no Java here: a call that
   returns a Java object gives a blank one (so chained calls go on), any other call its default value. */
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }

        /// <summary>No other app is installed here: a package has no launch intent.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            return methodName == "getLaunchIntentForPackage" ? default(T) : Blank<T>(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Blank<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Blank<T>(fieldName);
        }

        protected static T Blank<T>(string member)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(member) : default(T);
        }

        public void Dispose()
        {
        }
    }
}
