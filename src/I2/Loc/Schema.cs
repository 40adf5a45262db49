using System;
using UnityEngine;

namespace I2.Loc
{
    #region Delegates
    public interface ILocalizationParamsManager
    {
        string GetParameterValue(string Param);
    }

    public interface IResourceManager_Bundles
    {
        T LoadFromBundle<T>(string path) where T : UnityEngine.Object;
    }
    #endregion

    /// <summary>
    /// Bit values let a language carry several flags at once.
    /// </summary>
    public enum eLanguageDataFlags
    {
        DISABLED                        = 0x01,
        KEEP_LOADED      = 0x02,// when active, the resources for this language will not be destroyed ever (useful if user have a language loaded from PlayerPrefs inside a resource)
        NOT_LOADED                        = 0x04,// when active, this language has not been loaded
    }


    // These are the Enums used to determine which resources are stored in TermData.Languages
    // Which means, the translation of that Term can be a Text, Texture, Prefab, char[] or other objects...
    public enum eTermType
    {
        Text = 0,
        Font,
        Texture,
        AudioClip,
        GameObject,
        Sprite, // An sprite from a Texture
        Material,
        TextMeshPFont,
        Object
    }


    public enum eTransTag_Plural
    {
        Any, Zero, One, Many
    }

    public enum eTransTag_Input
    {
        Any, PC, Touch
    }
    
    /// <summary>
    /// AutoTranslated_All sets every bit, so it covers both Normal and Touch.
    /// </summary>
    public enum TranslationFlag : byte
    {
        AutoTranslated_Normal   = 0x01,
        AutoTranslated_Touch    = 0x02,
        AutoTranslated_All      = 0xFF,
    }


    /// <summary>
    /// Results holds one entry for each code in TargetLanguagesCode.
    /// </summary>
    public struct TranslationRequest
    {
        public string Term, Text;
        public string LanguageCode;
        public string[] TargetLanguagesCode;
        public string[] Results;
    }

    /// <summary>
    /// None leaves existing terms unchanged.
    /// </summary>
    public enum eSpreadsheetUpdateMode
    {
        None,
        Replace,
        Merge,
        AddNewTerms
    }
}
