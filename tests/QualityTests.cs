using System;
using EvnoMex;
using Xunit;

namespace EvnoMex.Tests
{
    /// <summary>
    /// Water quality, control rules and map layers: [POLLUTANTS] to [PROFILES] (quality.inp).
    /// </summary>
    public class QualityTests
    {
        [Fact, CommaCulture]
        public void ReadsQualityAndMapLayersAndWritesThemBack()
        {
            SWMM5INP inp = TestFiles.Read("quality.inp");
            Assert.Equal("MG/L", TestFiles.Cell(inp, "[POLLUTANTS]", 0, 1));
            // A trailing field absent from the line is null, unlike an empty field, which is "".
            Assert.Null(TestFiles.Cell(inp, "[POLLUTANTS]", 0, 6));
            Assert.Equal("TSS", TestFiles.Cell(inp, "[POLLUTANTS]", 1, 7));
            Assert.Equal("0.05 0.2", TestFiles.Cell(inp, "[POLLUTANTS]", 1, 5) + " " + TestFiles.Cell(inp, "[POLLUTANTS]", 1, 8));
            Assert.Equal("0.5", TestFiles.Cell(inp, "[LANDUSES]", 0, 2));
            Assert.Equal("CURB", TestFiles.Cell(inp, "[BUILDUP]", 1, 6));
            Assert.Equal("EMC", TestFiles.Cell(inp, "[WASHOFF]", 1, 2));
            Assert.Equal("20", TestFiles.Cell(inp, "[WASHOFF]", 1, 6));
            // Each control rule line is kept whole as one row.
            Assert.Equal("THEN CONDUIT C2 STATUS = CLOSED", TestFiles.Cell(inp, "[CONTROLS]", 2, 0));
            Assert.Equal("Trunk", TestFiles.Cell(inp, "[TAGS]", 1, 2));
            Assert.Equal("\"Main basin\" J1 \"Arial\" 10 1 0", TestFiles.Cell(inp, "[LABELS]", 0, 2));
            // A label without an anchor keeps an empty field, hence the double space.
            Assert.Equal("\"No anchor\"  \"Courier New\" 8 0 1", TestFiles.Cell(inp, "[LABELS]", 1, 2));
            Assert.Equal("G1", TestFiles.Cell(inp, "[SYMBOLS]", 0, 0));
            Assert.Equal("C1 C2", TestFiles.Cell(inp, "[PROFILES]", 0, 1));
            // Quoted names keep their quotes.
            Assert.Equal("\"Outlet pipe\"", TestFiles.Cell(inp, "[PROFILES]", 1, 0));
            TestFiles.AssertRoundTrip(inp);
        }

        [Theory]
        [InlineData("Commercial     TSS       EXP", "Industrial     TSS       EXP", "undefined land use Industrial")]
        [InlineData("Commercial     TSS       EXP", "Commercial     Zinc      EXP", "undefined pollutant Zinc")]
        public void RefusesBuildupOfUndefinedLandUseOrPollutant(string line, string bad, string error)
        {
            // Each case swaps one buildup line, and the error is reported with a two-space indent.
            TestFiles.AssertRefused("quality.inp", line, bad, "  ERROR 209: " + error);
        }

        [Fact]
        public void ReportTableRowsSummarisesTheReadFile()
        {
            string report = TestFiles.Read("quality.inp").reportTableRows();
            // One row is written as "row", zero rows as "empty", and each line ends with
            // Environment.NewLine.
            Assert.Contains("  [POLLUTANTS]: 2 rows." + Environment.NewLine, report);
            Assert.Contains("  [SYMBOLS]: 1 row." + Environment.NewLine, report);
            Assert.Contains("  [BACKDROP]: empty." + Environment.NewLine, report);
        }
    }
}
