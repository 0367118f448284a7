/*
 * Parses a string with int.Parse, which throws on non-numeric text.
 */
using System.Security.Cryptography;

public static class StringExtensions 
{
    public static int ToInt(this string s)
    {
        return int.Parse(s);
    }
}
