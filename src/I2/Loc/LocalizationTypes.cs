/*
 * Localization types: translation flags, a request record holding a term with its source text, its
 * language, target language codes and result slots, plus enums for spreadsheet update modes and
 * kinds of term.
 */
namespace I2.Loc
{
    public enum TranslationFlag : byte
    {
        AutoTranslated_Normal = 1,
        AutoTranslated_Touch = 2,
        /// <summary>
        /// All eight bits are set, so as a mask it covers both Normal (1) and Touch (2).
        /// </summary>
        AutoTranslated_All = 255
    }

    public struct TranslationRequest
    {
        public string Term;
        public string Text;
        public string LanguageCode;
        public string[] TargetLanguagesCode;
        public string[] Results;
    }

    public enum eSpreadsheetUpdateMode : int
    {
        None,
        Replace,
        Merge,
        AddNewTerms
    }

    public enum eTermType : int
    {
        Text,
        Font,
        Texture,
        AudioClip,
        GameObject,
        Sprite,
        Material,
        Object
    }
}

namespace I2.Loc.SimpleJSON
{
    /// <summary>
    /// Tags start at 1, so a zero value matches no tag.
    /// </summary>
    public enum JSONBinaryTag : int
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7
    }
}
