/*
 * Extension methods that wrap MiniJSON to encode a Hashtable or string dictionary and to decode
 * JSON text; each decode helper returns null whenever the decoded value is not the requested
 * collection type.
 */
using System.Collections;
using System.Collections.Generic;

public static class MiniJsonExtensions
{
    public static string toJson(this Hashtable obj)
    {
        return MiniJSON.jsonEncode(obj);
    }

    public static string toJson(this Dictionary<string, string> obj)
    {
        return MiniJSON.jsonEncode(obj);
    }

    public static System.Collections.ArrayList arrayListFromJson(this string json)
    {
        return MiniJSON.jsonDecode(json) as System.Collections.ArrayList;
    }

    public static Hashtable hashtableFromJson(this string json)
    {
        return MiniJSON.jsonDecode(json) as Hashtable;
    }
}
