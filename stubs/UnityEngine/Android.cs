// Stand-in for the game engine's Android bridge (a plain stand-in of the device): it prints each
// construction and call with its arguments; a runnable handed to a call runs at once.
using System;
using System.Linq;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject
	{
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Console.WriteLine("Android: new " + className + "(" + Join(args) + ")");
		}

		protected static string Join(object[] args)
		{
			return string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.className : a is AndroidJavaProxy p ? p.javaInterface : Convert.ToString(a)));
		}

		public void Call(string method, params object[] args)
		{
			Console.WriteLine("Android: " + className + "." + method + "(" + Join(args) + ")");
			foreach (object a in args) {
				(a as AndroidJavaRunnable)?.Invoke();
			}
		}

		public T CallStatic<T>(string method, params object[] args) where T : AndroidJavaObject
		{
			Console.WriteLine("Android: " + className + "." + method + "(" + Join(args) + ")");
			return (T)new AndroidJavaObject(className + "." + method);
		}

		public T GetStatic<T>(string field) where T : AndroidJavaObject
		{
			return (T)new AndroidJavaObject(className + "." + field);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class AndroidJavaProxy
	{
		public readonly string javaInterface;
		public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
	}
}
