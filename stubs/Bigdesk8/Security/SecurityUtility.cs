// Stand-in for Bigdesk8.Security.SecurityUtility: the password hash.
using System;
using System.Text;

namespace Bigdesk8.Security
{
    public static class SecurityUtility
    {
        /// <summary>SHA-256 of the UTF-8 text, as upper-case hex.</summary>
        public static string SHA256(string text)
        {
            using (System.Security.Cryptography.SHA256 sha = System.Security.Cryptography.SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty))).Replace("-", string.Empty);
        }
    }
}
