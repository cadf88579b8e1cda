// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass) and, behind it, the
// game's Android activity and its ad service: there is no Java side here. A call is logged through
// Debug.Log and shows no ad.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Android: " + className + "." + methodName + " called; no ad is shown here");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        /// <summary>The static field, as an object that stands for it.</summary>
        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }
    }
}
