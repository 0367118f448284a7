// Stand-in for Prime31's Facebook plugin: the paging links of a Graph result.
namespace Prime31
{
	public class FacebookResultsPaging
	{
		public string next;
	}
}
