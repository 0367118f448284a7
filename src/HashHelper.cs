using System.Security.Cryptography;
using System.Text;
using System.IO;

/// <summary>
/// Hash工具
/// </summary>
public static class HashHelper {
	/// <summary>
	/// 取得Md5的值。
	/// </summary>
	/// <returns>The md5 hash.</returns>
	/// <param name="data">Data.</param>
	public static string GetMd5HashWithString(string data)
    {
        return GetMd5Hash(Encoding.UTF8.GetBytes(data));
    }
	
	/// <summary>
	/// Returns 32 lowercase hex characters for the 16-byte MD5 digest.
	/// </summary>
	public static string GetMd5Hash(byte[] data)
    {
        string hashValue = string.Empty; //hash 起始值
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(data);
			hashValue = ToBase32String(hash);
        }
        return hashValue;
    }
	/// <summary>
    /// 取得檔案MD5的Hash值
    /// </summary>
    /// <param name="path">檔案路徑</param>
    /// <returns>Hsah值</returns>
    public static string GetMd5Hash(string path)
    {
        byte[] data = File.ReadAllBytes(path);
        return GetMd5Hash(data);
    }

	/// <summary>
    /// 取得 Git 檔案的 SHA1 值
    /// </summary>
    /// <param name="data">檔案的內容</param>
    /// <returns>Hash值</returns>
	public static string GetGitFileSHA1(byte[] data)
	{
		using (MemoryStream ms = new MemoryStream())
		{
			// 寫入文件標頭
			string blobHeader = string.Format("blob {0}\0", data.Length);
			byte[] blobHeaderArray = Encoding.UTF8.GetBytes(blobHeader);
			ms.Write(blobHeaderArray, 0, blobHeaderArray.Length);
			
			// 寫入文件內容
			ms.Write(data, 0, data.Length);
			
			// 計算 SHA-1
			HashAlgorithm sha1 = new SHA1CryptoServiceProvider();
			byte[] hash = sha1.ComputeHash(ms.ToArray());
			string hashValue = ToBase32String(hash);
			
			return hashValue;
		}
	}
	
	/// <summary>
    /// byte 陣列轉換成x2格式字串
    /// </summary>
    /// <param name="data">byte 陣列</param>
    /// <returns>轉換後的字串</returns>
    private static string ToBase32String(byte[] data)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            sb.Append(data[i].ToString("x2"));
        }
        return sb.ToString();
    }
}
