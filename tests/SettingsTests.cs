/*
 * Reads sample input files through the shared TestFiles helpers and checks that settings sections
 * such as files, climate, rain gages, time series, patterns, events and map keep their values,
 * spacing and quotes cell by cell and write back unchanged. It also checks that GuessVersion
 * reports the engine version, and that Read refuses a missing file or a file the engine rejects.
 */
using EvnoMex;
using Xunit;

namespace EvnoMex.Tests
{
    public class SettingsTests
    {
        [Fact, CommaCulture]
        public void SettingsSectionsReadWithDescriptionsAndRoundTrip()
        {
            SWMM5INP inp = TestFiles.Read("settings.inp");
            Assert.Equal("\"rain.rff\"", TestFiles.Cell(inp, "[FILES]", 0, 2));
            // The two keywords land in separate cells, so a reader of the "[FILES]" table must
            // join columns 0 and 1 to get the whole directive.
            Assert.Equal("SAVE OUTFLOWS", TestFiles.Cell(inp, "[FILES]", 1, 0) + " " + TestFiles.Cell(inp, "[FILES]", 1, 1));
            Assert.Equal("Recov", TestFiles.Cell(inp, "[EVAPORATION]", 1, 1));
            // Unlike "[FILES]", the rest of this "[TEMPERATURE]" line stays in one cell, inner
            // spaces included.
            Assert.Equal("34 0.5 0.6 1000.0 40.0 -5.0", TestFiles.Cell(inp, "[TEMPERATURE]", 2, 1));
            // The whole rain source is one cell in column 4. Trim drops padding, so only the words
            // are compared.
            Assert.Equal("TIMESERIES TS1", TestFiles.Cell(inp, "[RAINGAGES]", 0, 4).Trim());
            Assert.Equal(new[] { "FILE", "\"rain.dat\"", "STA1", "MM", "03/04/2020" },
                TestFiles.Cell(inp, "[RAINGAGES]", 1, 4).Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries));
            // The comment line is kept as a description of row 0 in TokensTableDesc, apart from
            // the table cells.
            Assert.Equal(new[] { ";Gage fed by a series" }, inp.TokensTableDesc[inp.get_ktokens("[RAINGAGES]")][0]);
            // Date, time and value sit in columns 1 to 3 of the second series row.
            Assert.Equal("01/01/2020 01:30:00 1.250", TestFiles.Cell(inp, "[TIMESERIES]", 1, 1) + " " +
                TestFiles.Cell(inp, "[TIMESERIES]", 1, 2) + " " + TestFiles.Cell(inp, "[TIMESERIES]", 1, 3));
            // A time past 24 hours, such as 37:30, is kept as written.
            Assert.Equal("37:30", TestFiles.Cell(inp, "[TIMESERIES]", 3, 2));
            Assert.Equal("\"series.dat\"", TestFiles.Cell(inp, "[TIMESERIES]", 4, 2));
            Assert.Equal("0:10", TestFiles.Cell(inp, "[TIMESERIES]", 5, 2));
            // Collapsing triple spaces lets the check ignore how the factors were aligned in the
            // file.
            Assert.Equal("1 2 3 4 5 6 7", TestFiles.Cell(inp, "[PATTERNS]", 2, 2).Replace("   ", " "));
            Assert.Equal("NONE", TestFiles.Cell(inp, "[REPORT]", 3, 1));
            Assert.StartsWith("1 1 1 1 1 1 1.1", TestFiles.Cell(inp, "[ADJUSTMENTS]", 1, 2));
            // The event's date and time share column 0 with their two spaces intact.
            Assert.Equal("01/02/2020  06:00", TestFiles.Cell(inp, "[EVENTS]", 1, 0));
            Assert.Equal("Meters", TestFiles.Cell(inp, "[MAP]", 1, 1));
            // A quoted name holding a space stays one cell, quotes included.
            Assert.Equal("\"back drop.jpg\"", TestFiles.Cell(inp, "[BACKDROP]", 0, 1));
            TestFiles.AssertRoundTrip(inp);
        }

        [Fact]
        public void GuessVersionTellsTheEngineVersion()
        {
            SWMM5INP inp = TestFiles.Copy("settings.inp");
            string msg;
            // A fresh instance is given the copy's folder and name. The out message is not
            // checked.
            Assert.Equal("5.2", new SWMM5INP().GuessVersion(inp.sPath, inp.sFileName, out msg));
        }

        [Theory]
        [InlineData("1.2  FILE", "1.x  FILE", "  ERROR 211: invalid number 1.x")]
        [InlineData("TIMESERIES TS1", "TIMESERIES TS9", "  ERROR 209: undefined time series TS9")]
        public void FileWithErrorsIsRefusedWithTheEngineReport(string text, string by, string error)
        {
            // The copy gets text replaced by "by", and the engine's error line must appear in the
            // refusal.
            TestFiles.AssertRefused("settings.inp", text, by, error);
        }

        [Fact]
        public void MissingFileIsRefused()
        {
            SWMM5INP inp = new SWMM5INP { sPath = TestFiles.NewFolder(), sFileName = "none.inp" };
            // Read reports a missing file by returning false and setting ErrorMsg, not by
            // throwing.
            Assert.False(inp.Read());
            Assert.Contains("File does not exist", inp.ErrorMsg);
        }
    }
}
