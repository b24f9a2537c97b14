/// <summary>
/// Formats attribute values for labels; with showSign a positive value gets a leading "+".
/// </summary>
public static class ConvertUtil
{
    public static string ConvertIntString(float value)
    {
        return ((int)value).ToString();
    }

    public static string ConvertFloatString(float value, bool showSign)
    {
        return Sign(value, showSign) + value.ToString("0.##");
    }

    public static string ConvertFloatStringMultiply100(float value, bool showSign)
    {
        return ConvertFloatString(value * 100f, showSign);
    }

    public static string ConvertPercentString(float value, bool showSign)
    {
        return ConvertFloatString(value, showSign) + "%";
    }

    public static string ConvertPercentStringMultiply100(float value, bool showSign)
    {
        return ConvertFloatString(value * 100f, showSign) + "%";
    }

    private static string Sign(float value, bool showSign)
    {
        return showSign && value > 0 ? "+" : string.Empty;
    }
}
