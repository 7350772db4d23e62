/*
 * Splits a string at every comma; empty entries from adjacent commas are kept.
 */
using System;

public static class StringParser {

    public static string[] StringToArray(string str) {
        return str.Split(new string[] { "," }, StringSplitOptions.None);
    }
}
