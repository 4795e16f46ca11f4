// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject): a pretend Android device
// that answers the calls EventToOpenURL makes from a list of installed package names, empty by default.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Stand-in: the package names installed on the pretend device.</summary>
        public static readonly List<string> installedPackages = new List<string>();

        readonly object value;

        internal AndroidJavaObject(object value) { this.value = value; }

        public T Call<T>(string methodName, params object[] args)
        {
            object result;
            switch (methodName)
            {
                case "getPackageManager": result = new AndroidJavaObject("PackageManager"); break;
                case "getInstalledPackages": result = new AndroidJavaObject(new List<string>(installedPackages)); break;
                case "size": result = ((List<string>)value).Count; break;
                case "get": result = new AndroidJavaObject(((List<string>)value)[(int)args[0]]); break;
                default: throw new System.InvalidOperationException("No Java method " + methodName + " on " + value);
            }
            return (T)result;
        }

        /// <summary>A package's packageName field.</summary>
        public T Get<T>(string fieldName)
        {
            if (fieldName != "packageName") throw new System.InvalidOperationException("No Java field " + fieldName);
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName != "currentActivity") throw new System.InvalidOperationException("No Java field " + fieldName);
            return (T)(object)new AndroidJavaObject("Activity");
        }
    }
}
