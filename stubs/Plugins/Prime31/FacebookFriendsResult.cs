// Stand-in for Prime31's Facebook plugin: a page of friends and the link to the next page.
using System.Collections.Generic;

namespace Prime31
{
	public class FacebookFriendsResult
	{
		public List<FacebookFriend> data = new List<FacebookFriend>();
		public FacebookResultsPaging paging;
	}
}
