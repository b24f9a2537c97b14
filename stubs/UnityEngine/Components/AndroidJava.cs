// Stand-in for Unity's Android Java bridge: objects construct fine, every call is recorded and answers default/null, nothing throws.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Each call as "class.method(arg, ...)", in order.
        public static readonly List<string> Calls = new List<string>();

        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("<init>", args);
        }

        internal AndroidJavaObject(string className, bool isClass) { this.className = className; }

        void Record(string method, object[] args)
        {
            string list = args == null ? "" : string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()));
            lock (Calls) Calls.Add(className + "." + method + "(" + list + ")");
        }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return default(ReturnType);
        }

        public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return default(ReturnType);
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            Record(fieldName, null);
            return default(FieldType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Record(fieldName, null);
            return default(FieldType);
        }

        public void Dispose() { }

        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
