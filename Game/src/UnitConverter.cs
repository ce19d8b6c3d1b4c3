/*
 * Converts length and speed text between units for display. The dash placeholders come back
 * unchanged; any other text is parsed as a number, scaled and rounded to one decimal. Each method
 * stands alone except FeetToMiles and MilesToFeet, which chain two conversions through yards.
 */
using UnityEngine;


internal class UnitConverter
{

    // 単位とメートルの変換率
    public const double MeterToYard = 1.09361;
    public const double MeterToFeet = 3.28084;
    public const double MeterToMile = 0.000621371;
    public const double MeterToInch = 39.3701;

    // ヤードとその他の単位の変換率
    public const double YardToMeter = 0.9144;

    //バランスレーダーの単位
    public const double MPH = 2.23694;
    /// <summary>
    /// Speeds arrive in m/s, so 1 m/s is 3.6 km/h here and, through MPH, about 2.237 mph.
    /// </summary>
    public const double KPH = 3.6;


    //メートル
    public static string MetersToYards(string _meter)
    {
        // Only the exact strings "---" and "-" pass through; anything else goes to double.Parse,
        // which reads it with the current culture and throws on null or non-numeric text.
        if(_meter == "---" || _meter == "-")
        {
            return _meter;
        }

        // With round then F1 there is always one decimal: 5 m gives 5.46805 yards, shown as "5.5".
        return System.Math.Round(double.Parse(_meter) * MeterToYard, 1).ToString("F1");
    }
    public static string MetersToYardsInt(string _meter)
    {
        if (_meter == "---" || _meter == "-")
        {
            return _meter;
        }

        // The value is rounded to 0.1 and then the int cast drops the fraction: 123.96 m gives
        // 135.5639, then 135.6, shown as "135".
        return ((int)System.Math.Round(double.Parse(_meter) * MeterToYard, 1)).ToString();
    }
    public static string MetersToFeet(string _meter)
    {
        if (_meter == "---" || _meter == "-")
        {
            return _meter;
        }

        return System.Math.Round(double.Parse(_meter) * MeterToFeet, 1).ToString("F1");
    }
    public static string MetersToInch(string _meter)
    {
        if (_meter == "---" || _meter == "-")
        {
            return _meter;
        }

        return System.Math.Round(double.Parse(_meter) * MeterToInch, 1).ToString("F1");
    }
    public static string MetersToMiles(string _meter)
    {
        if (_meter == "---" || _meter == "-")
        {
            return _meter;
        }

        // Miles also keep one decimal: 100 m is 0.062 miles, shown as "0.1", and anything under
        // about 80 m shows "0.0".
        return System.Math.Round(double.Parse(_meter) * MeterToMile, 1).ToString("F1");
    }

    //ヤード
    public static string YardsToMeters(string _yard)
    {
        if (_yard == "---" || _yard == "-")
        {
            return _yard;
        }

        // This divides by MeterToYard, so 100 yards gives 91.44, shown as "91.4".
        return System.Math.Round(double.Parse(_yard) / MeterToYard, 1).ToString("F1");
    }
    public static string YardsToFeet(string _yard)
    {
        if (_yard == "---" || _yard == "-")
        {
            return _yard;
        }

        return System.Math.Round(double.Parse(_yard) * 3.0, 1).ToString("F1");
    }
    public static string YardsToMiles(string _yard)
    {
        if (_yard == "---" || _yard == "-")
        {
            return _yard;
        }

        // 5280 / 3 is 1760 yards per mile, so 880 yards gives "0.5".
        return System.Math.Round(double.Parse(_yard) / (5280.0 / 3.0), 1).ToString("F1");
    }

    //フィート
    public static string FeetToMeters(string _feet)
    {
        if (_feet == "---" || _feet == "-")
        {
            return _feet;
        }

        return System.Math.Round(double.Parse(_feet) / MeterToFeet, 1).ToString("F1");
    }
    public static string FeetToYards(string _feet)
    {
        if (_feet == "---" || _feet == "-")
        {
            return _feet;
        }

        return System.Math.Round(double.Parse(_feet) / (3.0), 1).ToString("F1");
    }
    public static string FeetToMiles(string _feet)
    {
        if (_feet == "---" || _feet == "-")
        {
            return _feet;
        }

        // The text is rounded to 0.1 yard before the mile step: 2640 feet gives "880.0" yards,
        // then "0.5".
        return YardsToMiles(FeetToYards(_feet));
    }


    //マイル
    public static string MilesToMeters(string _mile)
    {
        if (_mile == "---" || _mile == "-")
        {
            return _mile;
        }

        return System.Math.Round(double.Parse(_mile) / MeterToMile, 1).ToString("F1");
    }
    public static string MilesToYards(string _mile)
    {
        if (_mile == "---" || _mile == "-")
        {
            return _mile;
        }

        return System.Math.Round(double.Parse(_mile) * (5280.0 / 3.0), 1).ToString("F1");
    }
    public static string MilesToFeet(string _mile)
    {
        if (_mile == "---" || _mile == "-")
        {
            return _mile;
        }

        // 1.25 miles gives "2200.0" yards, then "6600.0" feet.
        return YardsToFeet(MilesToYards(_mile));
    }

    //バランスレーダーから来る値はすべてm/s
    static public string MPStoMPH(string _mps)
    {
        if (_mps == "---" || _mps == "-")
        {
            return _mps;
        }

        // 40 m/s gives 89.4776 mph, shown as "89.5".
        return System.Math.Round(double.Parse(_mps) * MPH, 1).ToString("F1");
    }
    static public string MPStoKPH(string _mps)
    {
        if (_mps == "---" || _mps == "-")
        {
            return _mps;
        }

        return System.Math.Round(double.Parse(_mps) * KPH, 1).ToString("F1");
    }
}
