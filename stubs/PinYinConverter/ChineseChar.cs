// Stand-in for Microsoft.International.Converters.PinYinConverter.ChineseChar (the Visual Studio
// International Pack, which no registry serves): only what the application calls. It knows the
// first letter of the reading of the GB2312 level-1 characters (those ordered by pinyin), taken
// from the character's place in GB2312; other characters are not supported.
using System;
using System.Collections.ObjectModel;
using System.Text;

namespace Microsoft.International.Converters.PinYinConverter
{
    public class ChineseChar
    {
        // The first GB2312 code of each initial letter; the level-1 block ends at 0xD7F9.
        private static readonly int[] Starts = { 0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7,
            0xBFA6, 0xC0AC, 0xC2E8, 0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1 };
        private const string Letters = "ABCDEFGHJKLMNOPQRSTWXYZ";
        private const int End = 0xD7F9;

        private readonly ReadOnlyCollection<string> pinyins;

        public ChineseChar(char ch)
        {
            byte[] bytes = Encoding.GetEncoding(936).GetBytes(new[] { ch });
            int code = bytes.Length == 2 ? bytes[0] * 256 + bytes[1] : 0;
            if (code < Starts[0] || code > End)
                throw new NotSupportedException("The character is not supported.");
            int i = Starts.Length - 1;
            while (code < Starts[i]) i--;
            pinyins = new ReadOnlyCollection<string>(new[] { Letters[i].ToString() });
        }

        public short PinyinCount
        {
            get { return (short)pinyins.Count; }
        }

        public ReadOnlyCollection<string> Pinyins
        {
            get { return pinyins; }
        }
    }
}
