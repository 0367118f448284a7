/*
 * Registers the device for push messages. Register starts a coroutine that gets a token from
 * GCM.Register with the serialized sender id and reads the device's unique identifier. It then
 * sends both, with androidAppId, in a GET request to the push-register URL. The first instance to
 * run Awake becomes Inst, and any later instance destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeldatiaGCMManager : MonoBehaviour
{
	// 註冊PUSH
	private const string URL = "http://push-register.example/google_push_register.jsp?Account={0}&DeviceToken={1}&ServceID={2}";

	/// <summary>
	/// 取得 gcm 伺服器
	/// </summary>
	public static TeldatiaGCMManager Inst
	{
		get;
		private set;
	}
	
	[SerializeField]
	private string googleSenderId = "YOUR_GCM_SENDER_ID";
	/// <summary>
	/// 取得 google 開發者中心 id
	/// </summary>
	public string GoogleSenderId
	{
		get { return googleSenderId; }
	}
	
	public bool IsDebug
	{
		get;
		set;
	}
	
	[SerializeField]
	private int androidAppId = 437;

	[SerializeField]
	private int iosAppId = 438;
	
	public string udid
	{
		get;
		private set;
	}
	
	private void Awake()
	{
		if (Inst != null)
		{
			Destroy(this.gameObject);
			return;
		}
		
		Inst = this;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public void Register()
	{
		StartCoroutine (RegisterRoutine (googleSenderId));
	}
	
	/// <summary>
	/// Stops without any request if either id is null or empty, so the udid property is set only
	/// once both are present. When IsDebug is true, it logs the URL and the response text.
	/// </summary>
	private IEnumerator RegisterTeldatiaPushToken(string udid, string deviceToken, int serviceId)
	{
		if (string.IsNullOrEmpty(udid))
		{
			yield break;
		}
		
		if (string.IsNullOrEmpty(deviceToken))
		{
			yield break;
		}
		
		string url = string.Format(URL, udid, deviceToken, serviceId);
		this.udid = udid;
		if (IsDebug)
		{
			Debug.Log("url:" + url);
		}
		WWW www = new WWW(url);
		yield return www;
		
		if (IsDebug)
		{
			Debug.Log(www.text);
		}
	}
	
	/// <summary>
	/// 開始註冊流程
	/// </summary>
	private IEnumerator RegisterRoutine(string senderId)
	{
		string deviceToken = GCM.Register (new string[] {senderId});
		// 取得設備辨識號
		string udid = SystemInfo.deviceUniqueIdentifier.ToString();
		yield return StartCoroutine(RegisterTeldatiaPushToken(udid, deviceToken, androidAppId));
	}
}
