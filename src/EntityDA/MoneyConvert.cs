/*
 * Spells a decimal amount in upper-case English words. ConverDigToEng splits the amount into a
 * whole part and cents. Words breaks a number into groups of three digits and adds each group's
 * scale name. GroupWords spells a single group below one thousand.
 */
using System;
using System.Text;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Writes an amount out in English capitals, as bills of lading and invoices print it
    /// ("ONE HUNDRED AND TWENTY FIVE").
    /// </summary>
    public class MoneyConvert
    {
        private static readonly string[] Ones = { "", "ONE", "TWO", "THREE", "FOUR", "FIVE", "SIX", "SEVEN", "EIGHT", "NINE", "TEN",
            "ELEVEN", "TWELVE", "THIRTEEN", "FOURTEEN", "FIFTEEN", "SIXTEEN", "SEVENTEEN", "EIGHTEEN", "NINETEEN" };
        private static readonly string[] Tens = { "", "", "TWENTY", "THIRTY", "FORTY", "FIFTY", "SIXTY", "SEVENTY", "EIGHTY", "NINETY" };
        /// <summary>
        /// With five scales, Words covers whole amounts below one thousand trillion.
        /// </summary>
        private static readonly string[] Scales = { "", "THOUSAND", "MILLION", "BILLION", "TRILLION" };

        /// <summary>
        /// 数字转英文大写; cents follow as "AND CENTS ..." when there are any.
        /// </summary>
        public static string ConverDigToEng(decimal amount)
        {
            // The sign is dropped, and the amount is rounded to two places with the default
            // banker's rounding, so 0.125 becomes 0.12 and -5 reads FIVE.
            amount = Math.Abs(Math.Round(amount, 2));
            long whole = (long)Math.Floor(amount);
            // After rounding, the fraction has at most two places, so this is exact: 1234.50 gives
            // whole 1234 and cents 50.
            int cents = (int)((amount - whole) * 100);
            string result = whole == 0 ? "ZERO" : Words(whole);
            if (cents > 0)
            {
                result += " AND CENTS " + Words(cents);
            }
            return result;
        }

        private static string Words(long number)
        {
            StringBuilder sb = new StringBuilder();
            int scale = 0;
            while (number > 0)
            {
                // A zero group, as in the middle of 1000000, adds neither words nor a scale name.
                int group = (int)(number % 1000);
                if (group > 0)
                {
                    string part = GroupWords(group) + (Scales[scale].Length > 0 ? " " + Scales[scale] : "");
                    // Groups are read from the lowest up, so each one is put in front: 1234 first
                    // gives TWO HUNDRED AND THIRTY FOUR, then ONE THOUSAND is prepended.
                    sb.Insert(0, sb.Length > 0 ? part + " " : part);
                }
                number /= 1000;
                scale++;
            }
            return sb.ToString();
        }

        private static string GroupWords(int group)
        {
            string text = "";
            if (group >= 100)
            {
                text = Ones[group / 100] + " HUNDRED";
                group %= 100;
                if (group > 0)
                {
                    text += " AND ";
                }
            }
            if (group >= 20)
            {
                text += Tens[group / 10] + (group % 10 > 0 ? " " + Ones[group % 10] : "");
            }
            else if (group > 0)
            {
                text += Ones[group];
            }
            return text;
        }
    }
}
