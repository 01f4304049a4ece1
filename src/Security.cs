/*
 * Hashes text with SHA-256 over its ASCII bytes and returns the 32 digest bytes read back as an
 * ASCII string, so the result is a one-way hash rather than reversible encryption.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public class Security : MonoBehaviour
{
    public static string Encrypt(string text)
    {
        // SHA256 is disposable by inheritance.  
        using (var sha256 = new SHA256Managed())
        {
            return Encoding.ASCII.GetString(sha256.ComputeHash(Encoding.ASCII.GetBytes(text)));
        }
    }
}
