/*
 * Names the two ad contexts and maps each to its string id.
 */
namespace Common.Managers
{
    public static class AdsContext
    {
        public enum ContextType
        {
            TITLE,
            GARAGE,
        }

        public static string ContextTypeToStringId(ContextType type)
        {
            // Any value other than TITLE maps to "garage".
            return type == ContextType.TITLE ? "title" : "garage";
        }
    }
}
