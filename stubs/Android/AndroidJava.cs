// Stand-in for Unity's Android Java bridge: a plain device whose share activity prints "share: <text>".
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public class AndroidJavaObject {
        private const string ExtraText = "android.intent.extra.TEXT";
        private const string ExtraIntent = "android.intent.extra.INTENT";
        private static readonly Dictionary<string, object> statics = new Dictionary<string, object> {
            { "android.content.Intent.ACTION_SEND", "android.intent.action.SEND" },
            { "android.content.Intent.EXTRA_SUBJECT", "android.intent.extra.SUBJECT" },
            { "android.content.Intent.EXTRA_TEXT", ExtraText },
        };

        private readonly string className;
        // What the intent gets through putExtra, by key.
        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args) {
            this.className = className;
        }

        /// <summary>
        /// Only startActivity acts here: it prints the intent's EXTRA_TEXT, unwrapping a chooser
        /// first, where Unity calls the Java method; any other method name is ignored.
        /// </summary>
        public void Call(string methodName, params object[] args) {
            if (methodName == "startActivity") {
                AndroidJavaObject intent = (AndroidJavaObject) args[0];
                if (intent.extras.ContainsKey(ExtraIntent)) {
                    intent = (AndroidJavaObject) intent.extras[ExtraIntent];
                }
                object text;
                intent.extras.TryGetValue(ExtraText, out text);
                Console.WriteLine("share: " + text);
            }
        }

        // The Intent setters return the Intent itself.
        public T Call<T>(string methodName, params object[] args) {
            if (methodName == "putExtra") {
                extras[(string) args[0]] = args[1];
            }
            return this is T ? (T) (object) this : default(T);
        }

        /// <summary>
        /// Only currentActivity and the Intent fields in the table are known here, whereas Unity
        /// reads any Java static field.
        /// </summary>
        public T GetStatic<T>(string fieldName) {
            if (fieldName == "currentActivity") {
                return (T) (object) new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            }
            object value;
            statics.TryGetValue(className + "." + fieldName, out value);
            return (T) value;
        }

        public T CallStatic<T>(string methodName, params object[] args) {
            if (methodName == "createChooser") {
                AndroidJavaObject chooser = new AndroidJavaObject("android.content.Intent");
                chooser.extras[ExtraIntent] = args[0];
                return (T) (object) chooser;
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) {
        }
    }
}
