// Stand-in for the Prime31 helpers: Prime31.Utils.logObject, and the P31RestKit namespace that src imports.
using System.Collections;
using System.Text;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		/// <summary>Logs obj; dictionaries and lists are written out entry by entry.</summary>
		public static void logObject(object obj)
		{
			Debug.Log(Describe(obj));
		}

		static string Describe(object obj)
		{
			if (obj == null) return "null";
			if (obj is string) return (string)obj;
			StringBuilder sb = new StringBuilder();
			if (obj is IDictionary)
			{
				sb.Append("{");
				foreach (DictionaryEntry e in (IDictionary)obj) sb.Append(" ").Append(e.Key).Append(": ").Append(Describe(e.Value)).Append(";");
				return sb.Append(" }").ToString();
			}
			if (obj is IEnumerable)
			{
				sb.Append("[");
				foreach (object o in (IEnumerable)obj) sb.Append(" ").Append(Describe(o)).Append(";");
				return sb.Append(" ]").ToString();
			}
			return obj.ToString();
		}
	}
}

namespace P31RestKit
{
	// The namespace holds Prime31's REST client; src imports it but uses none of its types.
	internal static class RestKitInfo
	{
	}
}
