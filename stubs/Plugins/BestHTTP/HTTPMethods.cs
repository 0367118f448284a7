// Stand-in for BestHTTP: the HTTP methods of a request.
namespace BestHTTP
{
	public enum HTTPMethods : byte
	{
		Get,
		Head,
		Post,
		Put,
		Delete,
		Patch
	}
}
