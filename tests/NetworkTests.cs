using System;
using EvnoMex;
using Xunit;

namespace EvnoMex.Tests
{
    /// <summary>
    /// Network sections from [JUNCTIONS] to [Polygons] (network.inp), then the checks and edits run
    /// on network_checks.inp.
    /// </summary>
    public class NetworkTests
    {
        [Fact, CommaCulture]
        public void NetworkSectionsReadAndRoundTrip()
        {
            SWMM5INP inp = TestFiles.Read("network.inp");
            // Cells are compared as the text in the file, so "100.00" must keep both decimals even
            // under CommaCulture.
            Assert.Equal("100.00", TestFiles.Cell(inp, "[JUNCTIONS]", 0, 1));
            Assert.Equal("200", TestFiles.Cell(inp, "[JUNCTIONS]", 0, 5));
            // a FREE outfall after a TIDAL one, an outfall without route-to after one with it
            Assert.Equal("Tide1", TestFiles.Cell(inp, "[OUTFALLS]", 0, 3));
            // A FREE outfall has an empty stage cell 3, which is what leaves the double space
            // between FREE and NO.
            Assert.Equal("FREE  NO S1", TestFiles.Cell(inp, "[OUTFALLS]", 1, 2) + " " + TestFiles.Cell(inp, "[OUTFALLS]", 1, 3) + " " + TestFiles.Cell(inp, "[OUTFALLS]", 1, 4) + " " + TestFiles.Cell(inp, "[OUTFALLS]", 1, 5));
            // A missing route-to on a written row reads as "", not null.
            Assert.Equal("", TestFiles.Cell(inp, "[OUTFALLS]", 2, 5));
            Assert.Equal("84.5", TestFiles.Cell(inp, "[OUTFALLS]", 3, 3));
            Assert.Equal("1000 0.5 20", TestFiles.Cell(inp, "[STORAGE]", 1, 5) + " " + TestFiles.Cell(inp, "[STORAGE]", 1, 6) + " " + TestFiles.Cell(inp, "[STORAGE]", 1, 7));
            Assert.StartsWith("DivCurve ", TestFiles.Cell(inp, "[DIVIDERS]", 2, 4));
            Assert.Equal("OFF", TestFiles.Cell(inp, "[PUMPS]", 0, 4));
            Assert.Equal("WeirCurve", TestFiles.Cell(inp, "[WEIRS]", 1, 12));
            Assert.Equal("RatingCurve", TestFiles.Cell(inp, "[OUTLETS]", 2, 5));
            Assert.Equal("12 0.6", TestFiles.Cell(inp, "[OUTLETS]", 1, 5) + " " + TestFiles.Cell(inp, "[OUTLETS]", 1, 6));
            Assert.Equal(".5 0", TestFiles.Cell(inp, "[LOSSES]", 0, 1) + " " + TestFiles.Cell(inp, "[LOSSES]", 0, 2));
            Assert.Equal("2 4", TestFiles.Cell(inp, "[XSECTIONS]", 0, 6) + " " + TestFiles.Cell(inp, "[XSECTIONS]", 0, 7));
            Assert.Equal("T1", TestFiles.Cell(inp, "[XSECTIONS]", 2, 2));
            Assert.Equal("5", TestFiles.Cell(inp, "[XSECTIONS]", 3, 4));
            Assert.Equal(7, inp.TokensRow[inp.get_ktokens("[TRANSECTS]")]);
            // A transect data line stays whole in cell 0, spacing included, as the last of 7 rows.
            Assert.Equal("GR 14.00    60.00", TestFiles.Cell(inp, "[TRANSECTS]", 6, 0));
            Assert.Equal("2.5 DailyPat", TestFiles.Cell(inp, "[INFLOWS]", 0, 6) + " " + TestFiles.Cell(inp, "[INFLOWS]", 0, 7));
            // Empty patterns stay as "" in the joined cell.
            Assert.Equal("\"\" \"DailyPat\" \"\"", TestFiles.Cell(inp, "[DWF]", 1, 3));
            Assert.Equal("UH1", TestFiles.Cell(inp, "[RDII]", 0, 1));
            Assert.Equal("Jul Medium 0.2", TestFiles.Cell(inp, "[HYDROGRAPHS]", 2, 1) + " " + TestFiles.Cell(inp, "[HYDROGRAPHS]", 2, 2) + " " + TestFiles.Cell(inp, "[HYDROGRAPHS]", 2, 8));
            Assert.Equal("C = TSS * exp(-0.1*HRT)", TestFiles.Cell(inp, "[TREATMENT]", 0, 2));
            Assert.Equal("10 5", TestFiles.Cell(inp, "[CURVES]", 4, 2) + " " + TestFiles.Cell(inp, "[CURVES]", 4, 3));
            Assert.Equal(".5", TestFiles.Cell(inp, "[CURVES]", 8, 2));
            Assert.Equal("850.5", TestFiles.Cell(inp, "[VERTICES]", 0, 2));
            Assert.Equal("S1 850.5", TestFiles.Cell(inp, "[Polygons]", 2, 0) + " " + TestFiles.Cell(inp, "[Polygons]", 2, 2));
            TestFiles.AssertRoundTrip(inp);
        }

        [Fact]
        public void ConduitToAnUndefinedNodeIsRefused()
        {
            // The first text must match a line of the file exactly, spaces included, for the swap
            // to O9 to happen.
            TestFiles.AssertRefused("network.inp", "C8               J3         O2", "C8               J3         O9",
                "  ERROR 209: undefined node O9");
        }

        [Fact, CommaCulture]
        public void CheckMissingCoordinatesListsAndAddsSquares()
        {
            SWMM5INP inp = TestFiles.Read("network_checks.inp");
            int kc = inp.get_ktokens("[COORDINATES]"), kp = inp.get_ktokens("[Polygons]");
            // The mask drops the first three of the four coordinate rows.
            inp.DeleteRows(kc, new[] { true, true, true, false });
            // The count covers both lists: 1 node plus 1 subcatchment.
            Assert.Equal(2, inp.CheckMissingCoordinates(false));
            string nl = Environment.NewLine;
            Assert.Contains("1 nodes without coordinates." + nl + "  O1" + nl, inp.ErrorMsg);
            Assert.Contains("1 subcatchments without polygons." + nl + "  S1" + nl, inp.ErrorMsg);
            Assert.Equal(3, inp.TokensRow[kp]);
            // The count is the same when adding, and the square adds five rows after the three
            // polygon rows.
            Assert.Equal(2, inp.CheckMissingCoordinates(true));
            // The area is formatted in the current culture, so the expected text is built the same
            // way.
            Assert.Contains("  S1 squared polygon added at outlet node J2 with area = " + 4.0.ToString("0.000") + " acres", inp.ErrorMsg);
            Assert.Equal(8, inp.TokensRow[kp]);
            Assert.Equal("S1 408.760 508.710", TestFiles.Cell(inp, "[Polygons]", 3, 0) + " " + TestFiles.Cell(inp, "[Polygons]", 3, 1) + " " + TestFiles.Cell(inp, "[Polygons]", 3, 2));
        }

        [Fact]
        public void DetectDuplicatedNodesReportsAndMergesAJunction()
        {
            SWMM5INP inp = TestFiles.Read("network_checks.inp");
            // With 0.01 nothing is close enough, and false only reports without editing.
            Assert.Equal("", inp.DetectDuplicatedNodes(0.01, false));
            Assert.StartsWith("Warning: There are 1 nodes at duplicated positions.", inp.DetectDuplicatedNodes(0.1, false));
            Assert.Contains("Replacing Node J2 by J1", inp.DetectDuplicatedNodes(0.1, true));
            Assert.Equal("J1", TestFiles.Cell(inp, "[CONDUITS]", 0, 1));
            Assert.Equal("J1", TestFiles.Cell(inp, "[SUBCATCHMENTS]", 0, 2));
            // get_krow1 gives -1 when the name is not in column 0.
            Assert.Equal(-1, inp.get_krow1(inp.get_ktokens("[JUNCTIONS]"), 0, "J2"));
            Assert.Equal(-1, inp.get_krow1(inp.get_ktokens("[COORDINATES]"), 0, "J2"));
            Assert.Equal(3, inp.TokensRow[inp.get_ktokens("[COORDINATES]")]);
            // J3 within the tolerance of J2 but not of J1: it goes to J1 too, as J2 is merged away
            inp = TestFiles.Read("network_checks.inp");
            // Column 1 is the X coordinate.
            inp.TokensTable[inp.get_ktokens("[COORDINATES]")][2, 1] = "200.12";
            Assert.Contains("Replacing Node J3 by J1", inp.DetectDuplicatedNodes(0.1, true));
            // Both ends of C1 now point at J1.
            Assert.Equal("J1 J1", TestFiles.Cell(inp, "[CONDUITS]", 0, 1) + " " + TestFiles.Cell(inp, "[CONDUITS]", 0, 2));
            Assert.Equal("J1", TestFiles.Cell(inp, "[CONDUITS]", 1, 1));
        }

        [Fact, CommaCulture]
        public void TransectsBecomeArraysAndParseErrorsAreReported()
        {
            SWMM5INP inp = TestFiles.Read("network_checks.inp");
            Assert.Equal(1, inp.getArraysFromTransects());
            Assert.Equal("T1", inp.profileName[0]);
            // Exact float equality holds because both sides come from the same decimal text, read
            // regardless of the comma culture.
            Assert.Equal(0.03f, inp.profileRoughness[0, 2]);
            Assert.Equal(20f, inp.profileBankSta[0, 1]);
            Assert.Equal(new float[] { 0, 10, 20 }, inp.profilePointsSta[0]);
            Assert.Equal(new float[] { 10, 4, 10 }, inp.profilePointsElev[0]);
            Assert.Equal("", inp.profileErrorMessage);
            inp.TokensTable[inp.get_ktokens("[TRANSECTS]")][2, 0] = "GR 10 0 4 x";
            // The return value is not used, and the failure shows only in profileErrorMessage.
            inp.getArraysFromTransects();
            Assert.StartsWith("Error while parsing Station: x", inp.profileErrorMessage);
        }

        [Fact, CommaCulture]
        public void CreatesADefaultRaingageAndAnOutletAtTheMapCentre()
        {
            SWMM5INP inp = TestFiles.Read("network_checks.inp");
            int kr = inp.get_ktokens("[RAINGAGES]"), kj = inp.get_ktokens("[JUNCTIONS]"), kc = inp.get_ktokens("[COORDINATES]");
            inp.CreateDefaultRaingage();
            Assert.Equal(1, inp.TokensRow[kr]);
            Assert.Equal("EMPTY", inp.TokensTable[kr][0, 0]);
            inp.CreateDefaultOutlet();
            // A second call adds nothing: junctions go from 3 to 4 once only.
            inp.CreateDefaultOutlet();
            Assert.Equal(4, inp.TokensRow[kj]);
            Assert.Equal("DefOut", inp.TokensTable[kj][3, 0]);
            Assert.Equal(5, inp.TokensRow[kc]);
            Assert.Equal("DefOut 500.25 300.25", inp.TokensTable[kc][3, 0] + " " + inp.TokensTable[kc][3, 1] + " " + inp.TokensTable[kc][3, 2]);
            // DefOut is inserted ahead of O1, which moves down to row 4.
            Assert.Equal("O1", inp.TokensTable[kc][4, 0]);
        }
    }
}
