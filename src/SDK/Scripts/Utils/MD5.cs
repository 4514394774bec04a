using System.Text;

namespace SDK.Scripts.Utils
{
	public class MD5
	{
		/// <summary>
		/// MD5 of the UTF-8 text as 32 upper-case hex digits.
		/// </summary>
		public static string GetMD5 (string str)
		{
			byte[] hash = System.Security.Cryptography.MD5.HashData (Encoding.UTF8.GetBytes (str));
			StringBuilder sb = new StringBuilder ();
			foreach (byte b in hash) {
				sb.Append (b.ToString ("X2"));
			}
			return sb.ToString ();
		}
	}
}
