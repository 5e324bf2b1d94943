using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The shared scripts that the screens load, as the site serves them.</summary>
    public class SharedScriptNamesTests
    {
        // a second View.billFees replaced the first, and every bill's fee view called it in the other form; each name is defined once
        [Theory]
        [InlineData("Scripts/views.js", @"^(?:View\.(\w+) = function|    (\w+): function)")]
        [InlineData("Scripts/grid.js", @"^(?:function (\w+)\s*\(|([\w.]+) = function)")]
        public void EachSharedScriptNameIsDefinedOnce(string script, string definition)
        {
            string text = new WebSession().Get(script);
            var twice = Regex.Matches(text, definition, RegexOptions.Multiline).Cast<Match>().GroupBy(m => m.Groups[1].Value + m.Groups[2].Value).Where(g => g.Count() > 1).Select(g => g.Key);
            Assert.Empty(twice);
        }
    }
}
