/*
 * Computes MD5 hashes: Md5 returns the raw 16-byte digest, and Md5HexString formats that digest as
 * 32 uppercase hex characters.
 */
using System.Text;
using System.Security.Cryptography;

namespace TelsaFen.MeldaVel.Client.Util
{
    public static class Digest
    {
        public static byte[] Md5(byte[] bytes)
        {
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(bytes);
            }
        }

        public static string Md5HexString(byte[] bytes)
        {
            byte[] hash = Md5(bytes);

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < hash.Length; i++)
            {
                // X2 pads each byte to two digits, so 0x0A becomes 0A rather than A.
                sb.Append(hash[i].ToString("X2"));
            }

            return sb.ToString();
        }
    }
}
