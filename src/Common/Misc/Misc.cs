using Common.Managers;
using System;
using System.Collections.Generic;

namespace Common.Misc
{
    public static class Misc
    {
        /// <summary>
        /// The translations of key(0), key(1), ... up to the first key that has none. Empty when
        /// key(0) has no translation.
        /// </summary>
        public static List<string> GetAllTranslationsWithKey(Func<int, string> key)
        {
            var translations = Manager.Get<TranslationsManager>();
            var texts = new List<string>();

            for (int i = 0; translations.HasText(key(i)); i++)
            {
                texts.Add(translations.GetText(key(i), string.Empty));
            }
            return texts;
        }
    }
}
