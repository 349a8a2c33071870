// Stand-in for I2 Localization (I2.Loc): the current language, kept in memory.
namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string CurrentLanguage { get; set; } = "English";
    }
}
