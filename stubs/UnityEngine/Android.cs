// Stand-in for Unity's Android bridge (AndroidJavaClass/AndroidJavaObject): nothing runs in Java;
// each call is logged, and answers default(T), or a new stand-in object where an object is asked.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		internal AndroidJavaObject(string className, bool quiet) { this.className = className; }
		public AndroidJavaObject(string className, params object[] args) : this(className, true) { Log("new", args); }

		void Log(string member, object[] args) { Debug.Log("Android: " + className + "." + member + (args == null ? "" : "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")")); }
		T Result<T>(string member, object[] args)
		{
			Log(member, args);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member, true) : default(T);
		}

		public void Call(string methodName, params object[] args) { Log(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Log(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(methodName, args); }
		public T GetStatic<T>(string fieldName) { return Result<T>(fieldName, null); }
		/// <summary>
		/// Dispose frees nothing here; Unity's releases the Java reference.
		/// </summary>
		public void Dispose() { }
		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		/// <summary>
		/// Any name is accepted here; Unity throws for an unknown Java class.
		/// </summary>
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
