using System.IO;
using LibUtilities;
using Xunit;

namespace LibUtilities.Tests
{
    public class WildCardTests
    {
        [Fact]
        public void QuestionMarkMatchesOneCharacterAndStarAnyRun()
        {
            Assert.Equal("log_X.txt", WildCard.Replace("log_1.txt", "log_?", "log_X"));
            Assert.Equal("data.csv", WildCard.Replace("report-2024.txt", "*.txt", "data.csv"));
            Assert.Equal("a+b", WildCard.Replace("a.b", ".", "+"));
        }

        [Fact]
        public void ReplacementHoldingAnInvalidFileNameCharacterIsRefused()
        {
            var invalid = Path.GetInvalidFileNameChars()[0];

            Assert.Equal("log_1.txt", WildCard.Replace("log_1.txt", "log_?", "x" + invalid));
        }
    }
}
