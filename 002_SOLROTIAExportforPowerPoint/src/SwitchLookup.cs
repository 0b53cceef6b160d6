/*
 * Holds a shared static string-to-int map, which stays null until assigned.
 */
using System;
internal class SwitchLookup {
    #pragma warning disable 1591

    internal static System.Collections.Generic.Dictionary<String, int> Map;

    #pragma warning restore 1591
}
