namespace Common.Managers
{
    /// <summary>
    /// This program ships no language data: no key has a translation, so every text is its
    /// default.
    /// </summary>
    public class TranslationsManager : Manager
    {
        public bool HasText(string key)
        {
            return false;
        }

        public string GetText(string key, string defaultText)
        {
            return defaultText;
        }
    }
}
