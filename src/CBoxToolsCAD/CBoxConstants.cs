#nullable disable
namespace CBoxToolsCAD
{
    public class CBoxConstants
    {
        /// <summary>
        /// The group's name, one a language, indexed by CBoxBase.LanguageCodeAsInt.
        /// </summary>
        public static readonly string[] CBoxGroupName_CADEVENTS = new string[] { "CAD events", "CAD-Ereignisse" };
    }
}
