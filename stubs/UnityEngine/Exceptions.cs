// Stands in for the Unity engine: the exceptions it throws when a script uses a destroyed or unassigned object.
using System;

namespace UnityEngine
{
	public class MissingReferenceException : SystemException
	{
		public MissingReferenceException()
		{
		}

		public MissingReferenceException(string message) : base(message)
		{
		}

		public MissingReferenceException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	public class UnassignedReferenceException : SystemException
	{
		public UnassignedReferenceException()
		{
		}

		public UnassignedReferenceException(string message) : base(message)
		{
		}
	}

	public class MissingComponentException : SystemException
	{
		public MissingComponentException()
		{
		}

		public MissingComponentException(string message) : base(message)
		{
		}
	}
}
