/*
 * Turns text into objects of a given type by reflection. Lines are split on one control character
 * and cells on another. The first line names the target's public fields, and each later line
 * becomes one new instance whose cells are converted to those fields' types by position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class TeldatiaTextParser {
    /// <summary>
    /// Control characters are used as separators, so commas stay free for array values inside a
    /// cell.
    /// </summary>
    public const char LINE_SEPERATOR = '\u001e';
    public const char TOKEN_SEPERATOR = '\u001f';

    public static T[] Parse<T>(string text) where T :class, new() {
        // Wraps the Type-based Parse and casts each record to T.
        return Parse(typeof(T), text).Select(x => (T)x).ToArray();
    }
    public static object[] Parse(Type iType, string text) {
        // An empty text yields no lines, so the result is an empty array.
        string[] lines = TeldatiaTextParser.SplitLines(text);
        if (lines.Length == 0) {
            return new object[0];
        }
        // Header cell k names the field that receives cell k of every row.
        FieldInfo[] header = GetFields(iType, SplitTokens(lines[0]));
        ArrayList result = new ArrayList();
        Parse(iType, header, lines.Skip(1).ToArray(), result);
        return result.ToArray();
    }
    public static void Parse(Type iType, FieldInfo[] keys, string[] lines, ArrayList result) {
        for (int i = 0; i < lines.Length; i++) {
            string[] vToken = SplitTokens(lines[i]);
            var record = Activator.CreateInstance(iType);
            // Cells map to fields by position; a non-empty cell beyond the headers is skipped.
            for (int k = 0; k < vToken.Length; k++) {
                string token = vToken[k].Trim();
                // A blank cell or the word null in any case leaves the field at its default value.
                if (token.Length == 0 || token.ToLower().Equals("null")) {
                    continue;
                }

                if (k >= keys.Length) {
                    continue;
                }

                FieldInfo field = keys[k];
                field.SetValue(record, ChangeType(token, field));
            }
            result.Add(record);
        }
    }
    public static FieldInfo[] GetFields(Type iType, string line) {
        return TeldatiaTextParser.GetFields(iType, SplitTokens(line));
    }
    private static FieldInfo[] GetFields(Type iType, string[] tokens) {
        List<FieldInfo> result = new List<FieldInfo>();
        foreach (string token in tokens) {
            var fieldInfo = iType.GetField(token);
            result.Add(fieldInfo);
        }
        return result.ToArray();
    }
    private static object ChangeType(string value, FieldInfo fieldInfo) {
        object converted = null;
        // An array cell is split on commas, so "1,2,3" fills an int[] with three elements. Enums
        // parse from their name or number, and for bool only "0" is false.
        if (fieldInfo.FieldType.IsArray == true) {
            string[] v = value.Split(',');
            Type elementType = fieldInfo.FieldType.GetElementType();
            var elements = Array.CreateInstance(elementType, v.Length);
            for (int i = 0; i < v.Length; i++) {
                elements.SetValue(Convert.ChangeType(v[i], elementType), i);
            }
            converted = elements;
        }
        else if (fieldInfo.FieldType.BaseType == typeof(Enum)) {
            converted = Enum.Parse(fieldInfo.FieldType, value);
        }
        else if (fieldInfo.FieldType.Name == typeof(bool).Name) {
            converted = value.Equals("0") ? false : true;
        }
        else {
            converted = Convert.ChangeType(value, fieldInfo.FieldType);
        }
        return converted;
    }
    public static string[] SplitLines(string text) {
        string[] lines = text.Split(LINE_SEPERATOR);
        // Drops one trailing blank segment, so text ending with a line separator gives no empty
        // final row.
        return string.IsNullOrEmpty(lines[lines.Length - 1].Trim()) ? lines.Take(lines.Length - 1).ToArray() : lines;
    }
    public static string[] SplitTokens(string text) {
        return text.Split(TOKEN_SEPERATOR);
    }
}
