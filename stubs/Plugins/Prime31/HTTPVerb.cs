// Stand-in for Prime31 (P31RestKit): the HTTP verb of a graph request.
namespace Prime31
{
	public enum HTTPVerb
	{
		GET,
		POST
	}
}
