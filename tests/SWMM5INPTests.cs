using System.IO;
using EvnoMex;
using Xunit;

namespace EvnoMex.Tests
{
    public class SWMM5INPTests
    {
        /// <summary>
        /// Only ERROR 209 is critical here; ERROR 207 and a warning are not.
        /// </summary>
        [Theory]
        [InlineData("  ERROR 209: undefined node J9\n", true)]
        [InlineData("  ERROR 207: duplicate name\n  WARNING 04: minimum elevation drop used\n", false)]
        public void RptCriticalErrorsCountsOnlyCriticalCodes(string report, bool critical)
        {
            string path = Path.Combine(TestFiles.NewFolder(), "model_Error.rpt");
            File.WriteAllText(path, "\n  EPA report\n" + report);
            Assert.Equal(critical, new SWMM5INP().RptCriticalErrors(path));
        }

        [Fact]
        public void RptCriticalErrorsIsFalseWithoutAReport()
        {
            // A missing report gives false rather than an exception.
            Assert.False(new SWMM5INP().RptCriticalErrors(Path.Combine(TestFiles.NewFolder(), "none.rpt")));
        }

        [Fact]
        public void ConvertSeconds2TimeSplitsAndRounds()
        {
            int h, m, s;
            // 90125 s is 25 h 2 m 5 s, so hours do not wrap at 24.
            new SWMM5INP().convertSeconds2Time(90125, out h, out m, out s);
            Assert.Equal(new[] { 25, 2, 5 }, new[] { h, m, s });
            // 3659.5 s rounds to 3660 s and carries into minutes, giving 1:01:00.
            new SWMM5INP().convertSeconds2Time(3659.5, out h, out m, out s);
            Assert.Equal(new[] { 1, 1, 0 }, new[] { h, m, s });
        }
    }
}
