/*
 * Builds a signature from the stored key and secret by hashing "key:secret" as ASCII bytes with
 * SHA-512 and writing the digest as hex text.
 */
using System.Security.Cryptography;
using System.Text;

namespace BRINENOR.EngineComponents.Skyfish
{
    public class Security
    {
        private string _apiKey = "YOUR_API_KEY";
        private string _secret = "YOUR_API_SECRET";

        public string GetSignature()
        {
            return ComputeSignature(_apiKey, _secret);
        }

        private string ComputeSignature(string apikey, string secret)
        {
            var sha = new SHA512Managed();

            var bytes = Encoding.ASCII.GetBytes(apikey + ":" + secret);

            string signature = string.Empty;
            byte[] data = sha.ComputeHash(bytes);

            foreach (byte b in data)
            {

                // x2 writes two lowercase, zero-padded hex digits per byte, so the 64-byte digest
                // becomes 128 characters.
                signature += b.ToString("x2");
            }

            return signature;
        }
    }
}
