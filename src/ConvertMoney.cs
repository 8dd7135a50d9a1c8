/*
 * Short money text for prices: 12500 reads "12.5K", 3000000 reads "3M".
 * ConvertShortToStandardMoney reads such a text (or plain digits) back into a number.
 */
using System.Globalization;

public static class ConvertMoney
{
    static readonly string[] suffixes = { "", "K", "M", "B" };

    public static string FormatMoney(long money)
    {
        double value = money;
        int index = 0;
        while (System.Math.Abs(value) >= 1000 && index < suffixes.Length - 1)
        {
            value /= 1000;
            index++;
        }
        return value.ToString("0.##", CultureInfo.InvariantCulture) + suffixes[index];
    }

    public static double ConvertShortToStandardMoney(string money)
    {
        double multiplier = 1;
        for (int i = 1; i < suffixes.Length; i++)
        {
            multiplier *= 1000;
            if (money.EndsWith(suffixes[i]))
            {
                // Rounded, because 1.13 * 1000 is 1129.999... in double and the caller casts to long.
                return System.Math.Round(double.Parse(money.Substring(0, money.Length - 1), CultureInfo.InvariantCulture) * multiplier);
            }
        }
        return double.Parse(money, CultureInfo.InvariantCulture);
    }
}
