// Stand-in for the Android device behind Unity's AndroidJavaClass and AndroidJavaObject: an object records
// the calls made on it (an Intent's setAction, putExtra, setType) and the current activity logs the
// intent that startActivity is given.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected string className;
		List<string> calls = new List<string>();

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			calls.AddRange(args.Select(a => a.ToString()));
		}

		public T Call<T>(string methodName, params object[] args)
		{
			calls.Add(methodName + "(" + string.Join(", ", args) + ")");
			return (T)(object)this;
		}

		public void Call(string methodName, params object[] args)
		{
			if (methodName == "startActivity")
				Debug.Log("Android: startActivity " + args[0]);
		}

		/// <summary>Intent's constants follow Android's naming, e.g. ACTION_SEND is android.intent.action.SEND.</summary>
		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(string))
			{
				int split = fieldName.IndexOf('_');
				return (T)(object)("android.intent." + fieldName.Substring(0, split).ToLower() + "." + fieldName.Substring(split + 1));
			}
			return (T)(object)new AndroidJavaObject(fieldName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return (T)(object)new AndroidJavaObject(className, args);
		}

		public override string ToString()
		{
			return className + (calls.Count > 0 ? " " + string.Join(" ", calls) : "");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
