// Stand-in for Unity's Android Java bridge: objects construct fine, every call is recorded and answers default/null (or what a test set in Answers), nothing throws.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Each call as "class.method(arg, ...)", in order.
        public static readonly List<string> Calls = new List<string>();

        // Answers a test gives for a named call ("class.method"), as the device's Java side would; without one a call answers default.
        public static readonly Dictionary<string, Func<object[], object>> Answers = new Dictionary<string, Func<object[], object>>();

        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("<init>", args);
        }

        internal AndroidJavaObject(string className, bool isClass) { this.className = className; }

        object Record(string method, object[] args)
        {
            string list = args == null ? "" : string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()));
            lock (Calls) Calls.Add(className + "." + method + "(" + list + ")");
            Func<object[], object> answer;
            lock (Answers) Answers.TryGetValue(className + "." + method, out answer);
            return answer == null ? null : answer(args);
        }

        static T As<T>(object answer) { return answer is T ? (T)answer : default(T); }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return As<ReturnType>(Record(methodName, args));
        }

        public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return As<ReturnType>(Record(methodName, args));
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
