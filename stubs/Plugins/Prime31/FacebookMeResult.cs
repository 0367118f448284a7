// Stand-in for Prime31's Facebook plugin: the signed-in user (Graph "me").
namespace Prime31
{
	public class FacebookMeResult
	{
		public string id;
		public string name;
	}
}
