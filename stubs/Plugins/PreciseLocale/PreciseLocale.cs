// Working replacement of the PreciseLocale plugin, written for this project from its callers:
// region, language and currency from .NET's current culture, falling back to en / US / USD / $.
using System.Globalization;

public static class PreciseLocale
{
    /// <summary>
    /// The locale comes from .NET's current culture, while the real plugin reads the device's own
    /// locale settings.
    /// </summary>
    private static CultureInfo Culture()
    {
        try
        {
            CultureInfo c = CultureInfo.CurrentCulture;
            return c == null || string.IsNullOrEmpty(c.Name) ? null : c;
        }
        catch { return null; }
    }

    private static RegionInfo Region()
    {
        try
        {
            CultureInfo c = Culture();
            if (c == null) return null;
            if (c.IsNeutralCulture) c = CultureInfo.CreateSpecificCulture(c.Name);
            if (string.IsNullOrEmpty(c.Name)) return null;
            RegionInfo r = new RegionInfo(c.Name);
            return r.TwoLetterISORegionName.Length == 2 ? r : null;
        }
        catch { return null; }
    }

    public static string GetRegion()
    {
        RegionInfo r = Region();
        return r != null ? r.TwoLetterISORegionName.ToUpperInvariant() : "US";
    }

    public static string GetLanguage()
    {
        CultureInfo c = Culture();
        string l = c != null ? c.TwoLetterISOLanguageName : null;
        return string.IsNullOrEmpty(l) || l == "iv" ? "en" : l;
    }

    public static string GetLanguageID() { return GetLanguage() + "_" + GetRegion(); }

    public static string GetCurrencyCode()
    {
        RegionInfo r = Region();
        return r != null && !string.IsNullOrEmpty(r.ISOCurrencySymbol) ? r.ISOCurrencySymbol : "USD";
    }

    public static string GetCurrencySymbol()
    {
        RegionInfo r = Region();
        return r != null && !string.IsNullOrEmpty(r.CurrencySymbol) ? r.CurrencySymbol : "$";
    }
}
