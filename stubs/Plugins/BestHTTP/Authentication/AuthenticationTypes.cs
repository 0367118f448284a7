// Stand-in for BestHTTP (BestHTTP.Authentication): the kinds of HTTP authentication a Credentials holds.
namespace BestHTTP.Authentication
{
	public enum AuthenticationTypes
	{
		Unknown,
		Basic,
		Digest
	}
}
