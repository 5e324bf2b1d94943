using System;
using System.Text;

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
    }
}
