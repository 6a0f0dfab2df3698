using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// DES with the 8-character key as key and IV; the cipher text is Base64. An empty or missing input gives
/// back an empty string.
/// </summary>
public static class StringEncryption
{
    public static string EncryptDES(string text, string key)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        using (DES des = Create(key))
        {
            return Convert.ToBase64String(des.EncryptCbc(Encoding.UTF8.GetBytes(text), des.IV));
        }
    }

    public static string DecryptDES(string text, string key)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        using (DES des = Create(key))
        {
            return Encoding.UTF8.GetString(des.DecryptCbc(Convert.FromBase64String(text), des.IV));
        }
    }

    private static DES Create(string key)
    {
        DES des = DES.Create();
        des.Key = Encoding.UTF8.GetBytes(key);
        des.IV = des.Key;
        return des;
    }
}
