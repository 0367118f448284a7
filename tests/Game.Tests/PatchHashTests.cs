using Xunit;

// The patch downloader (IPatchDownloader) compares each downloaded file with the MD5 the server lists for it,
// as 32 lowercase hex digits.
public class PatchHashTests
{
	[Fact]
	public void Md5OfAFileIsItsLowercaseHexDigest()
	{
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", HashHelper.GetMd5Hash(System.Text.Encoding.UTF8.GetBytes("abc")));
		Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", HashHelper.GetMd5HashWithString(""));
	}
}
