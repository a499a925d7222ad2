// Stand-in for Unity's Java bridge and the Android activity of the channel ad SDK, which are not on
// these machines: the activity shows no ad and grants nothing. It logs each call with Debug.Log
// and keeps it for a test to read; ad callbacks reach SDKManager only as messages from the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>What getChannel answers.</summary>
        public string channel = "xiaomi";

        /// <summary>Each call as "Method(arguments)".</summary>
        public readonly List<string> calls = new List<string>();

        public void Call(string methodName, params object[] args) => Record(methodName, args);

        /// <summary>getChannel answers the channel; UBackPressed answers false.</summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return methodName == "getChannel" ? (ReturnType)(object)channel : default;
        }

        void Record(string methodName, object[] args)
        {
            string call = methodName + "(" + string.Join(", ", args.Select(Format)) + ")";
            calls.Add(call);
            Debug.Log("activity: " + call);
        }

        static string Format(object arg) =>
            arg is string[] ids ? "[" + string.Join(", ", ids) + "]" : arg is AndroidJavaObject ? "activity" : arg.ToString();

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>The activity that UnityPlayer.currentActivity returns.</summary>
        public static AndroidJavaObject activity = new AndroidJavaObject();

        readonly string className;

        public AndroidJavaClass(string className) => this.className = className;

        public FieldType GetStatic<FieldType>(string fieldName) =>
            className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" ? (FieldType)(object)activity : default;
    }
}
