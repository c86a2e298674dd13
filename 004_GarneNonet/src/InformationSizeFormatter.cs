/*
 * Turns a byte count into text by dividing by 1024 until the value is below 1024 or the unit
 * reaches ГБ. Plain bytes print as the exact integer; larger units print with up to two decimals
 * in the current culture. For example, 1536 divides once to 1.5 and prints as "1.5 КБ", with the
 * culture's decimal separator. Negative sizes scale by their absolute value.
 */
using System;
using System.Globalization;

namespace GarneNo.net
{
    /// <summary>
    /// Перевод размера из байтов в текст: байты, КБ, МБ, ГБ
    /// </summary>
    public static class InformationSizeFormatter
    {
        public static string ToString(long size)
        {
            string[] units = { "байт", "КБ", "МБ", "ГБ" };
            double value = size;
            int unit = 0;
            while (Math.Abs(value) >= 1024 && unit < units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            if (unit == 0) return String.Format("{0} {1}", size, units[0]);
            return String.Format(CultureInfo.CurrentCulture, "{0:0.##} {1}", value, units[unit]);
        }
    }
}
