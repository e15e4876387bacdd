/*
 * Static string helpers: Base64 encoding and decoding of a string's UTF-8 bytes, and an MD5 digest
 * of those bytes written as 32 lowercase hex characters.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class CommonUtils
{
    public static string base64encode(string str)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
    }

    public static string base64decode(string str)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(str));
    }

    public static string Md5(string str)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(str));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash) sb.Append(b.ToString("x2"));
        return sb.ToString();
    }
}
