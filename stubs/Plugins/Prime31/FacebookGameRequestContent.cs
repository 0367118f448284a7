// Stand-in for Prime31's Facebook plugin: the content of a game request dialog.
using System.Collections.Generic;

namespace Prime31
{
	public class FacebookGameRequestContent
	{
		public string title;
		public string message;
		public List<string> recipientSuggestions = new List<string>();
	}
}
