// Stand-in for Prime31's Facebook plugin: one friend of a friends result.
namespace Prime31
{
	public class FacebookFriend
	{
		public string id;
		public string name;
	}
}
