/*
 * Hashes the constructor's string with MD5 and returns part of the digest as hex.
 */
namespace Teltatec
{
	public class Manve
	{
		private string Mc;
		public Manve(string mc)
		{
			this.Mc = mc;
		}

		public string CMC()
		{
			System.Security.Cryptography.MD5CryptoServiceProvider X = new System.Security.Cryptography.MD5CryptoServiceProvider();
			// Digest bytes 4 to 11 become eight hyphen-joined uppercase hex pairs, 23 characters.
			return System.BitConverter.ToString(X.ComputeHash(System.Text.Encoding.Default.GetBytes(Mc)), 4, 8);
		}
	}
}
