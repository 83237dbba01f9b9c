/*
 * Exercises the in-memory section tables directly: adding, finding, blanking and deleting rows,
 * and writing a new file. A helper fills the junction table the way a caller must, using AddRows
 * to make room, setting the cells and then raising TokensRow itself. The write test checks the
 * exact layout of one section and that every section header is written.
 */
using System.IO;
using System.Linq;
using EvnoMex;
using Xunit;

namespace EvnoMex.Tests
{
    public class TablesTests
    {
        /// <summary>
        /// A new instance holding junctions J1, J2, J3 added through AddRows, J2 described.
        /// </summary>
        static SWMM5INP Junctions(out int k)
        {
            SWMM5INP inp = new SWMM5INP();
            k = inp.get_ktokens("[junctions]");
            foreach (string name in new[] { "J1", "J2", "J3" })
            {
                // AddRows only makes room. The name is written at the current count, and the count
                // is raised by hand afterwards.
                inp.AddRows(k, 1);
                inp.TokensTable[k][inp.TokensRow[k], 0] = name;
                inp.TokensRow[k]++;
            }
            // Row 2 (J3) gets elevation "5", so the two-column searches below can tell the rows
            // apart.
            inp.TokensTable[k][2, 1] = "5";
            inp.TokensTableDesc[k][1] = new[] { "; the middle one" };
            return inp;
        }

        [Fact]
        public void AddsFindsBlanksAndDeletesRows()
        {
            int k;
            SWMM5INP inp = Junctions(out k);
            // Section lookup ignores case, so "[junctions]" resolves to index 15.
            Assert.Equal(15, k);
            Assert.Equal(-1, inp.get_ktokens("[NOSUCH]"));
            // Every cell that was not set in a new row reads "0".
            Assert.Equal(new[] { "J1", "0", "0", "0", "0", "0" }, new[] { inp.TokensTable[k][0, 0], inp.TokensTable[k][0, 1],
                inp.TokensTable[k][0, 2], inp.TokensTable[k][0, 3], inp.TokensTable[k][0, 4], inp.TokensTable[k][0, 5] });

            // The value match ignores case too: "j2" finds J2 at row 1.
            Assert.Equal(1, inp.get_krow1(k, 0, "j2"));
            Assert.Equal(-1, inp.get_krow1(k, 0, "J9"));
            Assert.Equal(2, inp.get_krow2(k, 0, "J3", 1, "5"));
            // J2 is not returned because its column 1 is "0", not "5". Both columns must match.
            Assert.Equal(-1, inp.get_krow2(k, 0, "J2", 1, "5"));
            // get_krow1M returns every matching row, here 0 and 1. J3 has "5" in that column.
            Assert.Equal(new[] { 0, 1 }, inp.get_krow1M(k, 1, "0"));
            Assert.Equal(2, inp.count_rows(k, 1, "0"));
            // An empty section yields -1 rather than failing.
            Assert.Equal(-1, inp.get_krow1(inp.get_ktokens("[CONDUITS]"), 0, "C1"));

            // Blanking the row clears the name to "" and sets column 1 back to "0".
            inp.EmptyRow(k, 2);
            Assert.Equal("", inp.TokensTable[k][2, 0]);
            Assert.Equal("0", inp.TokensTable[k][2, 1]);

            // A false flag removes the row and a true flag keeps it. J2 moves to row 0 together
            // with its description.
            inp.DeleteRows(k, new[] { false, true, true });
            Assert.Equal(2, inp.TokensRow[k]);
            Assert.Equal("J2", inp.TokensTable[k][0, 0]);
            Assert.Equal(new[] { "; the middle one" }, inp.TokensTableDesc[k][0]);

            // Removing every row leaves the count at zero and the table null.
            inp.DeleteRows(k, new[] { false, false });
            Assert.Equal(0, inp.TokensRow[k]);
            Assert.Null(inp.TokensTable[k]);

            inp = Junctions(out k);
            inp.ClearTables();
            Assert.Equal(0, inp.TokensRow[k]);
        }

        [Fact]
        public void WritesEverySectionWithHeadersAndPaddedColumns()
        {
            int k;
            SWMM5INP inp = Junctions(out k);
            inp.sPath = TestFiles.NewFolder();
            inp.sFileName = "new.inp";
            inp.Write();

            string[] lines = File.ReadAllLines(Path.Combine(inp.sPath, inp.sFileName));
            int at = System.Array.IndexOf(lines, "[JUNCTIONS]");
            // The name column is padded to 17 characters and the other columns to 11. Two comment
            // lines of headers and dashes follow the section name, the description goes just above
            // J2, and a blank line ends the section.
            Assert.Equal(new[] {
                "[JUNCTIONS]",
                ";;Name           Elevation  MaxDepth   InitDepth  SurDepth   Aponded",
                ";;-------------- ---------- ---------- ---------- ---------- ----------",
                "J1               0          0          0          0          0",
                "; the middle one",
                "J2               0          0          0          0          0",
                "J3               5          0          0          0          0",
                "" }, lines.Skip(at).Take(8));
            // Each of the nTokens section headers is written even when its table is empty.
            Assert.Equal(SWMM5INP.nTokens, lines.Count(l => l.StartsWith("[")));
            // This header keeps its mixed case in the written file.
            Assert.Contains("[Polygons]", lines);
        }
    }
}
