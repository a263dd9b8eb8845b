/*
 * Upper-cases the first character with the invariant culture and returns null or empty strings
 * unchanged.
 */
namespace GameUI
{
    public static class StringTransformations
    {
        public static string FirstLetterUpper(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }
            return char.ToUpperInvariant(s[0]) + s.Substring(1);
        }
    }
}
