// Stands in for the Unity engine: UnityEngine.Serialization (a field's former serialized name; no effect here).
using System;

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		private readonly string m_OldName;

		public FormerlySerializedAsAttribute(string oldName)
		{
			m_OldName = oldName;
		}

		public string oldName
		{
			get { return m_OldName; }
		}
	}
}
