/*
 * Reads the subcatchment sample file and checks cells in the sections for subareas, infiltration,
 * aquifers, groundwater, snow packs, LID controls and usage, coverages and loadings, then checks
 * that the file writes back unchanged. Further cases swap the infiltration model named in the
 * options and break a gage or outlet name, so the engine's refusal is checked too.
 */
using EvnoMex;
using Xunit;

namespace EvnoMex.Tests
{
    public class SubcatchTests
    {
        [Fact, CommaCulture]
        public void SubcatchmentSectionsReadAndRoundTrip()
        {
            SWMM5INP inp = TestFiles.Read("subcatch.inp");
            // Column 2 of the first subcatchment names another subcatchment, S2, so an outlet may
            // be a subcatchment as well as a node.
            Assert.Equal("S2", TestFiles.Cell(inp, "[SUBCATCHMENTS]", 0, 2));
            Assert.Equal("J1", TestFiles.Cell(inp, "[SUBCATCHMENTS]", 1, 2));
            // The number keeps its written form, trailing zeros included.
            Assert.Equal("4.500", TestFiles.Cell(inp, "[SUBCATCHMENTS]", 0, 3));
            Assert.Equal("Pack1", TestFiles.Cell(inp, "[SUBCATCHMENTS]", 0, 8));
            Assert.Equal("OUTLET", TestFiles.Cell(inp, "[SUBAREAS]", 0, 6));
            Assert.Equal("IMPERVIOUS 60", TestFiles.Cell(inp, "[SUBAREAS]", 1, 6) + " " + TestFiles.Cell(inp, "[SUBAREAS]", 1, 7));
            Assert.Equal("PERVIOUS 75", TestFiles.Cell(inp, "[SUBAREAS]", 2, 6) + " " + TestFiles.Cell(inp, "[SUBAREAS]", 2, 7));
            Assert.Equal("10", TestFiles.Cell(inp, "[INFILTRATION]", 1, 5));
            Assert.Equal("Evap", TestFiles.Cell(inp, "[AQUIFERS]", 0, 13));
            Assert.Equal("0.46 0.13 0.35 0.002", TestFiles.Cell(inp, "[AQUIFERS]", 0, 1) + " " + TestFiles.Cell(inp, "[AQUIFERS]", 0, 2) + " " +
                TestFiles.Cell(inp, "[AQUIFERS]", 0, 7) + " " + TestFiles.Cell(inp, "[AQUIFERS]", 0, 9));
            // TokensRow counts the data rows held for a section, here two groundwater rows.
            Assert.Equal(2, inp.TokensRow[inp.get_ktokens("[GROUNDWATER]")]);
            Assert.Equal("6", TestFiles.Cell(inp, "[GROUNDWATER]", 0, 10));
            // A whole flow expression, spaces and operators included, stays one cell.
            Assert.Equal("0.001*(Hgw-5) + 0.2", TestFiles.Cell(inp, "[GWF]", 0, 2));
            Assert.Equal("DEEP", TestFiles.Cell(inp, "[GWF]", 1, 1));
            Assert.EndsWith("S3", TestFiles.Cell(inp, "[SNOWPACKS]", 3, 2));
            // Every line of the LID control block counts as its own row, 31 in all.
            Assert.Equal(31, inp.TokensRow[inp.get_ktokens("[LID_CONTROLS]")]);
            Assert.Equal("\"cell report.txt\"", TestFiles.Cell(inp, "[LID_USAGE]", 0, 8));
            Assert.Equal("J1", TestFiles.Cell(inp, "[LID_USAGE]", 1, 9));
            // An asterisk in column 9 is kept as text.
            Assert.Equal("* 15", TestFiles.Cell(inp, "[LID_USAGE]", 2, 9) + " " + TestFiles.Cell(inp, "[LID_USAGE]", 2, 10));
            Assert.Equal("Commercial 40", TestFiles.Cell(inp, "[COVERAGES]", 1, 1) + " " + TestFiles.Cell(inp, "[COVERAGES]", 1, 2));
            Assert.Equal("Lead", TestFiles.Cell(inp, "[LOADINGS]", 1, 1));
            int adj = inp.get_ktokens("[ADJUSTMENTS]");
            // get_krow1 finds the row whose column 0 holds "N-PERV", and column 2 of that row is
            // then read.
            Assert.Equal("Rough", inp.TokensTable[adj][inp.get_krow1(adj, 0, "N-PERV"), 2]);
            TestFiles.AssertRoundTrip(inp);
        }

        [Theory]
        [InlineData("GREEN_AMPT", "3 0.5 4")]
        [InlineData("CURVE_NUMBER", "3.00 .5 4.00")]
        public void InfiltrationFollowsTheModelInOptions(string model, string s1)
        {
            // Copy replaces "HORTON" with the given model in a fresh copy of the file.
            SWMM5INP inp = TestFiles.Copy("subcatch.inp", "HORTON", model);
            Assert.True(inp.Read(), inp.ErrorMsg);
            // With these models the infiltration table narrows to 4 columns, while the Horton file
            // has values up to column 5.
            Assert.Equal(4, inp.TokensCol[inp.get_ktokens("[INFILTRATION]")]);
            // Values come back exactly as written, so "3.00" and ".5" are not reformatted.
            Assert.Equal(s1, TestFiles.Cell(inp, "[INFILTRATION]", 0, 1) + " " + TestFiles.Cell(inp, "[INFILTRATION]", 0, 2) + " " +
                TestFiles.Cell(inp, "[INFILTRATION]", 0, 3));
            TestFiles.AssertRoundTrip(inp);
        }

        [Theory]
        [InlineData("G1               O1", "G9               O1", "ERROR 209: undefined rain gage G9")]
        [InlineData("G1               O1", "G1               X9", "ERROR 209: undefined node or subcatchment X9")]
        public void SubcatchmentWithUndefinedGageOrOutletIsRefused(string text, string by, string error)
        {
            // Replacing the gage or the outlet name in a subcatchment line makes the engine refuse
            // the file with the given error.
            TestFiles.AssertRefused("subcatch.inp", text, by, error);
        }
    }
}
