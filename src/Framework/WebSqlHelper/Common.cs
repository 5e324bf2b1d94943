using System;
using System.Text;
using System.Text.RegularExpressions;

namespace WebSqlHelper
{
    public class Common
    {
        private static readonly Random _random = new Random();

        /// <summary>A string of the given number of random digits (used as a script key).</summary>
        public static string RndNum(int length)
        {
            StringBuilder sb = new StringBuilder(length);
            lock (_random)
            {
                for (int i = 0; i < length; i++)
                    sb.Append((char)('0' + _random.Next(10)));
            }
            return sb.ToString();
        }

        /// <summary>Whether the text is a container number: four letters and seven digits.</summary>
        public static bool isCntrNO(string no)
        {
            return no != null && Regex.IsMatch(no, @"^[a-zA-Z]{4}\d{7}$");
        }
    }
}
