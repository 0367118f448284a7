// Stand-in for BestHTTP: the callback of a request, called on the main thread with its response (null when the
// request failed).
namespace BestHTTP
{
	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}
