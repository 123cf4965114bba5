// Stands in for Unity's script attributes (SerializeField, AddComponentMenu): markers the
// editor reads; here they only have to exist.
using System;

namespace UnityEngine
{
	// Shows a private field in the inspector and saves it with the object.
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class SerializeField : Attribute
	{
	}

	// Places a component under a path in the editor's Add Component menu.
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class AddComponentMenu : Attribute
	{
		string m_AddComponentMenu;

		public AddComponentMenu(string menuName)
		{
			m_AddComponentMenu = menuName;
		}

		public string componentMenu { get { return m_AddComponentMenu; } }
	}
}
