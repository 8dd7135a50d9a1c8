/*
 * Encrypts a text for the server with Triple DES. The 16-byte key is the MD5 hash of the given key
 * string (ECB, PKCS7 padding); the result is Base64. The game only encrypts, so there is no
 * decoder here.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class TripleDES
{
    public static string Encrypt(string plain, string key)
    {
        byte[] keyBytes;
        using (MD5 md5 = MD5.Create())
        {
            keyBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
        }
        using (System.Security.Cryptography.TripleDES des = System.Security.Cryptography.TripleDES.Create())
        {
            des.Key = keyBytes;
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.PKCS7;
            byte[] data = Encoding.UTF8.GetBytes(plain);
            using (ICryptoTransform encryptor = des.CreateEncryptor())
            {
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}
