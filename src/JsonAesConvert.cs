/*
 * Turns a string into Base64 AES ciphertext and back. Both methods build their transform from the
 * same Key and IV, so Decrypt undoes Encrypt, and Aes.Create's defaults supply the CBC mode and
 * PKCS7 padding.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The save, config and flag files hold their JSON text AES-encrypted (CBC, PKCS7) and written as
/// Base64.
/// </summary>
public static class JsonAesConvert
{
    private static readonly byte[] Key = Encoding.ASCII.GetBytes("ADVsysSaveDataKeyForAes256Cbc!!!");
    private static readonly byte[] IV = Encoding.ASCII.GetBytes("ADVsysSaveDataIV");

    public static string EncryptStringToString_Aes(string plainText)
    {
        using (Aes aes = Aes.Create())
        using (ICryptoTransform encryptor = aes.CreateEncryptor(Key, IV))
        {
            byte[] plain = Encoding.UTF8.GetBytes(plainText);
            // TransformFinalBlock takes the whole input at once and adds the padding, so even
            // empty text gives one 16-byte block.
            return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
        }
    }

    public static string DecryptStringFromString_Aes(string cipherText)
    {
        using (Aes aes = Aes.Create())
        using (ICryptoTransform decryptor = aes.CreateDecryptor(Key, IV))
        {
            // Text that is not Base64 throws FormatException here; a bad length or bad padding
            // throws CryptographicException on the next line.
            byte[] cipher = Convert.FromBase64String(cipherText);
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
        }
    }
}
