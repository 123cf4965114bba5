// Stand-in for Prime31.Utils (the plug-ins' helpers): logObject writes an object's public fields to
// the log.
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			if (obj == null)
			{
				Debug.Log("null");
				return;
			}
			var text = new StringBuilder(obj.GetType().Name);
			foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				object value = field.GetValue(obj);
				var bytes = value as byte[];
				text.Append(", ").Append(field.Name).Append(": ")
					.Append(bytes != null ? bytes.Length + " bytes" : value == null ? "null" : value.ToString());
			}
			Debug.Log(text.ToString());
		}
	}
}
