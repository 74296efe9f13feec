namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// A fixed-width request field that the native side reads without a terminator: a ByValTStr keeps
    /// its last slot for one, so such fields are char arrays of the full width behind a string property.
    /// </summary>
    internal static class FixedChars
    {
        /// <summary>The value padded with '\0' to the field's width, or cut to it.</summary>
        public static char[] Chars(string value, int size) { return (value ?? "").PadRight(size, '\0').ToCharArray(0, size); }

        /// <summary>The field's text up to its first '\0'.</summary>
        public static string Text(char[] chars) { return chars == null ? null : new string(chars).Split('\0')[0]; }
    }
}
