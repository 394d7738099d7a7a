/*
 * Keeps one translation table per culture name behind a static ResourceManager. GetObject returns
 * the table for a name such as "en-US", or null for any other name.
 */
using System.Collections;
using System.Collections.Generic;

namespace rallaLio.Properties
{
    /// <summary>
    /// The app's translation tables, one per language, read by ResourceToStringConverter
    /// </summary>
    internal static class Resources
    {
        public static TranslationTables ResourceManager { get; } = new TranslationTables();

        internal sealed class TranslationTables
        {
            private readonly Dictionary<string, Hashtable> _tables = new()
            {
                ["en-US"] = new Hashtable(),
                ["ru-RU"] = new Hashtable(),
            };

            /// <summary>
            /// The lookup matches the key exactly and is case-sensitive, so "en-us" or "ru" gets
            /// null.
            /// </summary>
            public object GetObject(string language) => _tables.TryGetValue(language, out var table) ? table : null;
        }
    }
}
