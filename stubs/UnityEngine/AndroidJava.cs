// Stand-in for Unity's bridge to Android Java classes (AndroidJavaObject, AndroidJavaClass): a static
// call on a Java class is printed instead of being made.
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private readonly string _className;

		protected AndroidJavaObject(string className)
		{
			_className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("Android " + _className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : a)) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
