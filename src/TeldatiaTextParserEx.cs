/*
 * Turns separator-delimited text into instances of a given type by reflection. Parse splits the
 * lines, resolves the header line into a FieldInfo for each column, and builds one object per
 * later line. Each cell is converted by ChangeType for its field. The public entry points mirror
 * TeldatiaTextParser, but the separator constants here are private.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Same format and rules as TeldatiaTextParser; this copy also logs any row that has more cells than
/// the header has columns.
/// </summary>
public class TeldatiaTextParserEx {

    /// <summary>
    /// Records are split on this character and cells on the next one, leaving commas free for array
    /// cells.
    /// </summary>
    private const char LINE_SEPERATOR = '\u001e';
    private const char TOKEN_SEPERATOR = '\u001f';

    /// <summary>
    /// Casts each parsed record to T.
    /// </summary>
    public static T[] Parse<T>(string text) where T :class, new() {
        return Parse(typeof(T), text).Select(x => (T)x).ToArray();
    }
    public static object[] Parse(Type iType, string text) {
        string[] lines = TeldatiaTextParserEx.SplitLines(text);
        if (lines.Length == 0) {
            return new object[0];
        }
        // The first line is the header; each of its names is looked up as a public field of iType.
        FieldInfo[] header = GetFields(iType, SplitTokens(lines[0]));
        ArrayList result = new ArrayList();
        Parse(iType, header, lines.Skip(1).ToArray(), result);
        return result.ToArray();
    }
    public static void Parse(Type iType, FieldInfo[] keys, string[] lines, ArrayList result) {
        for (int i = 0; i < lines.Length; i++) {
            string[] tokens = SplitTokens(lines[i]);
            // Each row gets a fresh instance made with the parameterless constructor.
            object record = Activator.CreateInstance(iType);
            for (int k = 0; k < tokens.Length; k++) {
                string token = tokens[k].Trim();
                // Blank cells and "null" in any case are skipped before the column count is
                // checked, so they are never logged.
                if (token.Length == 0 || token.ToLower().Equals("null")) {
                    continue;
                }

                // The row is only logged here; the surplus cell is skipped.
                if (k >= keys.Length) {
                    // Logs once per surplus non-empty cell, so a row with two extra filled cells
                    // is logged twice.
                    Debug.Log(lines[i]);
                    continue;
                }

                FieldInfo field = keys[k];
                field.SetValue(record, ChangeType(token, field));
            }
            result.Add(record);
        }
    }
    public static FieldInfo[] GetFields(Type iType, string line) {
        return TeldatiaTextParserEx.GetFields(iType, SplitTokens(line));
    }
    /// <summary>
    /// A header name with no matching field still takes its slot, keeping column positions aligned.
    /// </summary>
    private static FieldInfo[] GetFields(Type iType, string[] tokens) {
        List<FieldInfo> result = new List<FieldInfo>();
        foreach (string token in tokens) {
            var fieldInfo = iType.GetField(token);
            result.Add(fieldInfo);
        }
        return result.ToArray();
    }
    /// <summary>
    /// Arrays are split on commas and each part converted, enums parse by name or value, and other
    /// types use Convert.ChangeType.
    /// </summary>
    private static object ChangeType(string value, FieldInfo fieldInfo) {
        object converted = null;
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
            // Any text other than "0" becomes true.
            converted = value.Equals("0") ? false : true;
        }
        else {
            converted = Convert.ChangeType(value, fieldInfo.FieldType);
        }
        return converted;
    }
    /// <summary>
    /// A text ending in a record separator loses its empty last segment; empty text yields no
    /// lines.
    /// </summary>
    public static string[] SplitLines(string text) {
        string[] lines = text.Split(LINE_SEPERATOR);
        return string.IsNullOrEmpty(lines[lines.Length - 1].Trim()) ? lines.Take(lines.Length - 1).ToArray() : lines;
    }
    public static string[] SplitTokens(string text) {
        return text.Split(TOKEN_SEPERATOR);
    }
}
