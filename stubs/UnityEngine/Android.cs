// Stands in for the Unity engine: the Java bridge of Android builds (AndroidJavaObject, AndroidJavaClass,
// AndroidJNIHelper). There is no Java machine here: calls do nothing and answer the default value, but for the
// device's push registration (GCM's wrapper, com.amazonaws.unity.AWSUnityGCMWrapper: register), which hands back the
// device's registration id for the sender ids.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		private readonly string m_ClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
		}

		internal AndroidJavaObject()
		{
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return default(ReturnType);
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			if (m_ClassName == "com.amazonaws.unity.AWSUnityGCMWrapper" && methodName == "register" && typeof(ReturnType) == typeof(string))
			{
				return (ReturnType)(object)RegistrationId((string)args[0]);
			}
			return default(ReturnType);
		}

		// The registration id of this device for the sender ids: one id a device and senders, as GCM keeps it.
		private static string RegistrationId(string senderIds)
		{
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier + "/" + senderIds));
			return Convert.ToHexString(hash).ToLowerInvariant();
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return default(FieldType);
		}

		public void Set<FieldType>(string fieldName, FieldType val)
		{
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return default(FieldType);
		}

		public void SetStatic<FieldType>(string fieldName, FieldType val)
		{
		}

		public IntPtr GetRawObject()
		{
			return IntPtr.Zero;
		}

		public IntPtr GetRawClass()
		{
			return IntPtr.Zero;
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	public static class AndroidJNIHelper
	{
		public static bool debug { get; set; }

		public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array)
		{
			return default(ArrayType);
		}
	}
}
