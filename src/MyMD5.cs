using System.IO;
using System.Text;
using System.Security.Cryptography;


public class MyMD5
{
	/// <summary>
	/// MD5 进行 32 位加密
	/// </summary>
	/// <param name="txt">待 MD5 的字符串</param>
	/// <returns></returns>
	public static string GenerateMD5(string txt)
	{
		using (MD5 md5 = MD5.Create())
		{
			// Encoding.Default decides the bytes for non-ASCII text, so the server must hash with
			// the same encoding to reproduce the sign.
			byte[] buffer = Encoding.Default.GetBytes(txt);
			//开始加密
			byte[] newBuffer = md5.ComputeHash(buffer);
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < newBuffer.Length; i++)
			{
				sb.Append(newBuffer[i].ToString("x2"));
			}
			return sb.ToString();
		}
	}

	/// <summary>
	/// MD5 进行 32 位加密
	/// </summary>
	/// <param name="inputStream">待计算哈希值的二进制流</param>
	/// <returns></returns>
	public static string GenerateMD5(Stream inputStream)
	{
		using (MD5 md5 = MD5.Create())
		{
			// Hashes from the stream's current position to its end. The stream is neither rewound
			// nor closed here.
			byte[] newBuffer = md5.ComputeHash(inputStream);
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < newBuffer.Length; i++)
			{
				sb.Append(newBuffer[i].ToString("x2"));
			}
			return sb.ToString();
		}
	}
}
