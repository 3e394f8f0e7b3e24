/*
 * Reads a saved string as a bool: empty, "0" and "false" in any case give false, anything else
 * true, and null throws at Equals.
 */
using System;

public static class Extension
{
    public static bool ToBool(this string value)
    {
        return !(value == string.Empty || value == "0" || value.Equals("false", StringComparison.OrdinalIgnoreCase));
    }
}
