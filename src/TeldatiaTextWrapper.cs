/*
 * Converts between stored text, which is trimmed with CR dropped and LF written as backslash-n,
 * and display text with real line breaks.
 */
using System;
using UnityEngine;

public class TeldatiaTextWrapper
{
	public static string TrimNewLine(string str) {
		if (str == null)
			return null;
		else
			return str.Trim ().Replace ("\r", string.Empty).Replace ("\n", "\\n");
	}

	public static string UntrimNewLine(string str) {
		if (str == null)
			return null;
		else
			return str.Replace ("\\n", "\n");
	}
}
