using System;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// Encodes the leaderboard requests: AES-CBC with the game's fixed key and IV, PKCS7 padding,
/// written as lowercase hex.
/// </summary>
public class MCrypt
{
    private const string iv = "qd7Kx2mWp9Lz4Tb1";
    private const string key = "Ht3vRn8Yc5Fj0aGs";

    public string EncryptString(string plainText)
    {
        using (Aes aes = CreateAes())
        {
            byte[] bytes = Encoding.UTF8.GetBytes(plainText);
            byte[] encrypted = aes.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length);
            return Convert.ToHexString(encrypted).ToLowerInvariant();
        }
    }

    /// <summary>
    /// Reverses EncryptString. The game itself never calls it; the leaderboard server stand-in,
    /// which links this file, does.
    /// </summary>
    public string DecryptString(string hex)
    {
        using (Aes aes = CreateAes())
        {
            byte[] bytes = Convert.FromHexString(hex);
            return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
        }
    }

    Aes CreateAes()
    {
        Aes aes = Aes.Create();
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.Key = Encoding.UTF8.GetBytes(key);
        aes.IV = Encoding.UTF8.GetBytes(iv);
        return aes;
    }
}
