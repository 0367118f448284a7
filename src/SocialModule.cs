/*
 * Static wrapper over social sign-in services: Facebook login, profile and friends through the
 * Prime31 plugin, Google achievements through Unity's Social API, Game Center hooks, and
 * Partytrack start-up. Login callbacks live in static fields and are cleared after each result, so
 * one login flow is tracked at a time. Facebook is initialised lazily: the first of
 * LoginFacebookAccount, FBLogout or IsFacebookLoginingNow to run calls FacebookCombo.init. The
 * friend list is fetched page by page, following paging links until none remain, then reduced to
 * ids for every waiting callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialModule : TeldatiaModule, ISocialModule
{
	
	#region Facebook Param

	public class PictureData
	{
		public bool is_silhouette;
		public string url; 
	}

	public class Picture
	{
		public PictureData data { get; set; }
	}

	public class InviteList
	{
		public string id;
		public string name;
		public Picture picture;
	}

	/// <summary>
	/// Top-level shape of the invitable_friends response; only each entry's id is read, as a
	/// recipient suggestion.
	/// </summary>
	public class InviteReture
	{
		public InviteList[] data;
	}
	#endregion
	
	
	#region Callback

	/// <summary>
	/// Set by LoginFacebookAccount and cleared by ReleaseFacebookLoginEvent after a success or
	/// failure, so a new login replaces any pending pair.
	/// </summary>
	private static Action<string> fbLoginSuccessCallback;
	private static Action<string> fbLoginFailCallback;
	/// <summary>
	/// Multicast: each GetFBFriendList call adds its callback here, and GetFbFriendListResult calls
	/// and clears them all together.
	/// </summary>
	private static Action<string, List<string>> GetFBFriendListCallback;
	private static Action<string> GcLoginSuccessCallback;
	private static Action<string> GcLoginFailedCallback;
	#endregion
	
	#region SocialData
	/// <summary>
	/// Partytrack APP ID & APP KEY
	/// </summary>
	private static int party_appid_android = 0;
	private static int party_appid_iOS = 0;
	private static string party_appkey_android = "YOUR_PARTYTRACK_ANDROID_APP_KEY";
	private static string party_appkey_iOS = "YOUR_PARTYTRACK_IOS_APP_KEY";
	
	// Google
	private static bool isGcOrGpgsLoginMessage = false;
	public static bool IsPartyStarted = false;
	public static bool IsGoogleLogining = false;
	private static List<string> achievementList = new List<string>();
	
	// Facebook
	public static bool IsFacebookLogining = false;
	private static string FacebookID = string.Empty;
	private static string FacebookName = string.Empty;
	private List<string> FbSuggestionList = new List<string>();
	/// <summary>
	/// True until the first FacebookCombo.init call made by LoginFacebookAccount, FBLogout or
	/// IsFacebookLoginingNow, so those paths init only once.
	/// </summary>
	private static bool isFacebookInitYet = true;

	//Game Center
	private static bool IsGameCenterLogin = false;
	private static List<string> GcAchievementList = new List<string>();

	/// <summary>
	/// Works as a latch: the Google and Game Center login entry points set it and return early once
	/// it is true, and nothing in this class sets it back to false.
	/// </summary>
	public static bool IsGameCenterOrGooglePlayGameLoginMessage
	{
		get {
			return isGcOrGpgsLoginMessage;
		}
		set {
			isGcOrGpgsLoginMessage = value;
		}
	}
	#endregion
	
	public override IEnumerator Initialize()
	{
		PartytrackStart();
		yield break;
	}
	
	public static void PartytrackStart()
	{
		// IsPartyStarted makes start run once per process; on platforms other than Android and
		// iPhone the flag is still set but nothing starts.
		if (!IsPartyStarted) {
			IsPartyStarted = true;

			if (Application.platform == RuntimePlatform.Android) {
				Partytrack.start(party_appid_android, party_appkey_android);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				Partytrack.start(party_appid_iOS, party_appkey_iOS);
			}
		}
	}

	public override void Remove()
	{
		base.Remove();
	}
	
	#region Google Method
	public static void LoginGoogleAccount(Action<string> callback)
	{
		if (IsGameCenterOrGooglePlayGameLoginMessage)
			return;
		
		IsGameCenterOrGooglePlayGameLoginMessage = true;
	}
	
	public static void LogoutAccount()
	{
		FacebookCombo.logout();
		IsFacebookLogining = false;
	}

	public static void LogoutAccountExcept(LoginType type)
	{
		// Logs out of Facebook unless the current login type is a Facebook one, which leaves that
		// session intact.
		if (type != LoginType.Facebook && type != LoginType.FacebookBind) {
			FacebookCombo.logout();
			IsFacebookLogining = false;
		}
	}
	
	public static string GetGoogleToken()
	{
		if (!IsGoogleLogining) {
			return string.Empty;
		}
		return string.Empty;
	}	
	
	public static string GetGoogleName()
	{
		if (!IsGoogleLogining) {
			return string.Empty;
		}
		return string.Empty;
	}
	
	public static string GetGoogleEmail()
	{
		if (!IsGoogleLogining) {
			return string.Empty;
		}
		
		return string.Empty;
	}	
	
	public static void Initializer()
	{
	}
	
	// google achievement
	public static void SetAchievementSuccess(GoogleAchievementData achievementData)
	{
		// Reports 100 percent to Google when signed in there, and also to Game Center when that
		// login succeeded; both can fire for one achievement.
		if (IsGoogleLogining) {
			Social.ReportProgress(achievementData.googleId, 100.0, null);
		}
		
		if (IsGameCenterLogin) {
			ReportAchievementToGameCenter(achievementData.iosId);
		}
	}
	
	private static void GetAchievementListInGoogle()
	{
		if (!IsGoogleLogining) {
			return;
		}

		// Replaces the cached list asynchronously with the ids of completed achievements only.
		Social.LoadAchievements(delegate (IAchievement[] achievements) {
			// 완료된 업적 리스트 
			achievementList.Clear();
			achievementList.AddRange (
				achievements.Where(x=>x.completed).Select(x=>x.id) //달성된 것들만
				);
		});
	}
	
	// achievementList : 완료된 업적 리스트
	public static void SetAchievementData(List<Packet.AchievementData> achList)
	{
		AchievementLifelongData[] achDataList = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementLifelongData>();
		
		// 구글 업적
		if (IsGoogleLogining) {
			foreach (Packet.AchievementData ach in achList) {
				// Only type 2 entries are handled; each is matched to its lifelong data row by id,
				// and rows without googleId are skipped.
				if(ach.type != 2) continue;
				
				// 해당 데이터가 들어있는지 확인
				AchievementLifelongData data = achDataList.FirstOrDefault(x => x.id == ach.id);
				
				if(data != null && data.googleId != null)
				{
					// Adds to the cached completed list without duplicates; nothing is sent to
					// Google here.
					if(!achievementList.Contains(data.googleId.googleId))
						achievementList.Add(data.googleId.googleId);
				}
			}
		}
		
		if (IsGameCenterLogin) {
			foreach (Packet.AchievementData ach in achList) {
				if(ach.type != 2) continue;
				
				// 해당 데이터가 들어있는지 확인
				AchievementLifelongData data = achDataList.FirstOrDefault(_ => _.id == ach.id);
				
				if(data != null && data.googleId != null)
				{
					// The Game Center id comes from googleId.iosId; ids already in
					// GcAchievementList, which ReportAchievementToGameCenterSuccess fills, are not
					// reported again.
					if(!GcAchievementList.Contains(data.googleId.iosId))
					{
						ReportAchievementToGameCenter(data.googleId.iosId);
					}
				}
			}
		}
	}
	#endregion
	
	#region Facebook Method
	public static void LoginFacebookAccount(Action<string> successCallback, Action<string> failCallback)
	{
		// 페이스북 콜백 설정
		fbLoginSuccessCallback = successCallback;
		fbLoginFailCallback = failCallback;
		
		if (isFacebookInitYet)
		{
			FacebookCombo.init();
			isFacebookInitYet = false;
		}

		// With a valid session the opened handler runs at once; otherwise the plugin events are
		// hooked first so the login result reaches sessionOpenedEvent or loginFailedEvent.
		if (!FacebookCombo.isSessionValid()) {
			SetupFacebookLoginEvent();
			string[] readPermissions = new string[] { "public_profile", "user_friends" };
			FacebookCombo.loginWithReadPermissions(readPermissions);
		}
		else {
			sessionOpenedEvent();
		}
	}
	
	private static void SetupFacebookLoginEvent()
	{
		// Hooked for each login attempt and unhooked by ReleaseFacebookLoginEvent after one
		// result, so handlers do not pile up across attempts.
		FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
		FacebookManager.loginFailedEvent += loginFailedEvent;
	}
	
	private static void ReleaseFacebookLoginEvent()
	{
		FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
		FacebookManager.loginFailedEvent -= loginFailedEvent;
		
		fbLoginSuccessCallback = null;
		fbLoginFailCallback = null;
	}
	
	
	private static void sessionOpenedEvent()
	{
		TeldatiaDebug.Log("Successfully logged in to Facebook");

		// 고유아이디 받아오기 
		IsFacebookLogining = true;

		string access_token = FacebookCombo.getAccessToken();
		// Login counts as done only after getMe returns the user's id and name; an error or null
		// result goes to the fail callback, and both paths release the events and callbacks.
		Facebook.instance.getMe(
			delegate(string error, FacebookMeResult result) {
				if (error != null || result == null) {
					// 로그인 실패
					if (fbLoginFailCallback != null)
						fbLoginFailCallback(error);
				}
				else {
					FacebookID = result.id;
					FacebookName = result.name;
					
					// 로그인 성공 		
					if (fbLoginSuccessCallback != null)
						fbLoginSuccessCallback(string.Empty);
				}

				ReleaseFacebookLoginEvent();
			}
		);
	}
	
	public static void FBLogout()
	{
		if (isFacebookInitYet)
		{	
			FacebookCombo.init();
			isFacebookInitYet = false;
		}

		FacebookCombo.logout();
		
		FacebookID = string.Empty;
		FacebookName = string.Empty;
	}
	
	private static void loginFailedEvent(P31Error error)
	{
		TeldatiaDebug.Log("Facebook login failed: " + error);
		if (fbLoginFailCallback != null)
			fbLoginFailCallback(error.message);

		ReleaseFacebookLoginEvent();
	}
	
	public static string GetFacebookToken()
	{
		// Returns the user id cached by the last successful getMe, not an access token; it is
		// empty before that and after FBLogout.
		return FacebookID;
	}
	
	public static string GetFacebookName()
	{
		return FacebookName;
	}
	
	/// <summary>
	/// While a fetch is pending, callbacks accumulate and each call starts its own request; the
	/// first result delivered calls and clears all of them.
	/// </summary>
	public static void GetFBFriendList(Action<string, List<string>> getFbFriendCallback)
	{
		//Friends (public_profile, user_friends or friends_about_me)
		// 현재 소캠으로 로그인 중이라면 
		if (IsFacebookLoginingNow()) {
			// 페이스북 친구가져오기 
			GetFBFriendListCallback += getFbFriendCallback;

			// A non-empty error ends the fetch; a paging.next link means more pages, fetched by a
			// coroutine on ViewManager.Inst; otherwise this single page is the whole list.
			Facebook.instance.getFriends(delegate(string error, FacebookFriendsResult results) {
				// 에러
				if (error != null && error != string.Empty)
				{
					GetFbFriendListResult(error, results);
				}
					
				// 친구가 더 남았는지 확인
				else if (results != null && results.paging != null && !string.IsNullOrEmpty(results.paging.next))
				{
					ViewManager.Inst.StartCoroutine(GetNextFriends(results));
				}
					
				// 친구 가져오기 끝
				else
				{
					GetFbFriendListResult(string.Empty, results);
				}
			}
			);
		}
		else {
			if(getFbFriendCallback != null)
				getFbFriendCallback("Facebook login yet.", null);
		}			
	}
	
	private static IEnumerator GetNextFriends(FacebookFriendsResult p31Results)
	{
		// Polls once per frame until the WWW request finishes.
		WWW request = new WWW(p31Results.paging.next);
		while (!request.isDone)
			yield return null;
		
		if (string.IsNullOrEmpty(request.error))
		{
			var results = Json.decode<TeldatiaFacebookFriendsResult>(request.text);
			
			if (results != null)
			{
				foreach(var friend in results.data)
				{
					// New friends are merged into the first page's result, skipping ids already
					// present, so the accumulated list has no duplicates.
					if(p31Results.data.FirstOrDefault(x=>x.id == friend.id) == null)
						p31Results.data.Add(new FacebookFriend(){ id = friend.id, name = friend.name });
				}
				
				// 다음 파이징 정보가 있는지 확인
				if (results.paging.next != null && results.paging.next != string.Empty)
				{
					// The next link is stored back into the shared result and the routine
					// recurses, until a page has no next link and the accumulated list is
					// delivered.
					p31Results.paging.next = results.paging.next;
					yield return ViewManager.Inst.StartCoroutine(GetNextFriends(p31Results));
				}
				else
				{
					GetFbFriendListResult(string.Empty, p31Results);
				}
			}
			else
			{
				// request.error is empty here, so GetFbFriendListResult treats this as success and
				// passes on the friends gathered so far.
				GetFbFriendListResult(request.error, p31Results);
			}
		}
		else
		{
			GetFbFriendListResult(request.error, p31Results);
		}
	}
	
	private static void GetFbFriendListResult(string error, FacebookFriendsResult results)
	{
		if (GetFBFriendListCallback != null)
		{	
			// Every pending callback is detached before it is called, so each one fires once.
			Action<string, List<string>> callback = GetFBFriendListCallback;
			GetFBFriendListCallback = null;

			// On error the callback gets an empty list.
			if (error != null && error != string.Empty)
			{
				callback(error, new List<string>());
			}
			else
			{
				// Friends are reduced to their ids; a null result gives an empty list with no
				// error.
				List<string> friends = new List<string>();

				if (results != null)
				{
					foreach (FacebookFriend friend in results.data) {
						friends.Add (friend.id);
					}
				}
				
				callback(error, friends);
			}
		}
	}

	
	public class TeldatiaCursors
	{
		public string before;
		public string after;
	}

	public class TeldatiaFacebookResultsPaging
	{
		public TeldatiaCursors cursors;
		public string next;
		public string previous;
	}

	public class TeldatiaFacebookFriendSummary
	{
		public int total_count;
	}

	/// <summary>
	/// Shape for decoding each further page fetched from a paging link: the friends, the next link
	/// and a summary count.
	/// </summary>
	public class TeldatiaFacebookFriendsResult
	{
		public List<FacebookFriend> data;
		public TeldatiaFacebookResultsPaging paging;
		public TeldatiaFacebookFriendSummary summary;
	}
	
	public class TeldatiaFacebookFriend
	{
		public string first_name;
		public string id;
	}

	public static void FacebookInviteFriend()
	{
		// The request dialog is shown whether or not the suggestion fetch succeeds; without data
		// it simply has no suggested recipients.
		GetFacebookInviteSuggestionList(delegate(string error, InviteReture invitables) {
			// 소캠스트링 처리
			var dataModule = TeldatiaModuleManager.dataModule;
			var content = new FacebookGameRequestContent() {
				title = dataModule.GetGameText("FACEBOOK_INVITE_DIALOG_TITLE"),
				message = dataModule.GetGameText("FACEBOOK_INVITE_DIALOG_MESSAGE"),
			};

			if (invitables != null) {
				foreach (InviteList list in invitables.data)
					content.recipientSuggestions.Add(list.id);
			}
			FacebookCombo.showGameRequestDialog(content);
		});
	}
	
	private static void GetFacebookInviteSuggestionList(Action<string, InviteReture> completionHandler)
	{
		Facebook.instance.graphRequest("me/invitable_friends", HTTPVerb.GET,
		                               delegate(string error, object result) {

			// The result is decoded whatever the error says, and the handler receives both.
			InviteReture inviteReture = Json.decodeObject<InviteReture>(result, null);
			completionHandler(error, inviteReture);	
		});
	}
	
	public static bool IsFacebookLoginingNow()
	{
		if (isFacebookInitYet)
		{
			FacebookCombo.init();
			isFacebookInitYet = false;
		}

		// True when this class saw a successful login or the plugin reports a valid session.
		return IsFacebookLogining || FacebookCombo.isSessionValid();
	}
	#endregion
	
	
	#region GameCenter Method
	public static void LoginGameCenterAccount(Action<string> successCallback, Action<string> failedCallback)
	{
		if (IsGameCenterOrGooglePlayGameLoginMessage)
		{
			return;
		}

		IsGameCenterOrGooglePlayGameLoginMessage = true;

		if (failedCallback != null)
		{
			failedCallback("Not IOS Device");
		}
	}
	
	private static void GcAuthenticatedSuccess()
	{
		// Marks Game Center as signed in, calls the success callback, and clears both callbacks so
		// neither fires again before loading achievements.
		IsGameCenterLogin = true;
		
		if (GcLoginSuccessCallback != null)
			GcLoginSuccessCallback(string.Empty);
		
		GcLoginSuccessCallback = null;
		GcLoginFailedCallback = null;
		
		GetAchievementListInGameCenter();
	}
	
	private static void GcAuthenticateFailed(string error)
	{
		if (GcLoginFailedCallback != null)
			GcLoginFailedCallback(error);
		
		GcLoginSuccessCallback = null;
		GcLoginFailedCallback = null;
	}
	
	private static void GcNeedToAuthenticate()
	{
	}
	private static void GcDisabledEvent()
	{
		TeldatiaDebug.Log("GameCenter is disabled now.");
	}	
	
	private static void GcLogoutSuccess()
	{
		IsGameCenterLogin = false;
		
		GcReleaseEvent();
	}
	

	
	private static void GcReleaseEvent()
	{
	}

	public static string GetGameCenterToken()
	{
		return string.Empty;
	}
	
	public static string GetGameCenterName()
	{
		return string.Empty;
	}
	
	private static void GetAchievementListInGameCenter()
	{
		if (!IsGameCenterLogin)
		{
			return;
		}
	}
	
	private static void GetAchievementInGameCenterFailed(string error)
	{
		// A failed load empties the cache, so SetAchievementData will report every matching
		// achievement again.
		GcAchievementList.Clear();
	}
	
	
	private static void ReportAchievementToGameCenter(string achievementId)
	{
	}
	
	private static void ReportAchievementToGameCenterSuccess(string achievementId)
	{
		// Successful reports are cached so SetAchievementData skips them next time.
		GcAchievementList.Add(achievementId);
	}

	private static void ReportAchievementToGameCenterFailed(string error)
	{
	}
	#endregion
	
	
	public static void LoginSocialAccount()
	{
		LoginGoogleAccount(null);
	}
}
