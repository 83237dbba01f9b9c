using System;
using System.IO;
using EvnoMex;
using Xunit;

// The engine holds one model at a time, so tests that read files must not run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvnoMex.Tests
{
    /// <summary>
    /// Input files for the tests: each test works on its own copy in a new folder.
    /// </summary>
    static class TestFiles
    {
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "evnomex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Copies data/name into a new folder and returns a SWMM5INP set to read it.
        /// </summary>
        public static SWMM5INP Copy(string name)
        {
            string dir = NewFolder();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name), Path.Combine(dir, name));
            return new SWMM5INP { sPath = dir, sFileName = name };
        }

        /// <summary>
        /// Reads data/name through Read(), which must succeed.
        /// </summary>
        public static SWMM5INP Read(string name)
        {
            SWMM5INP inp = Copy(name);
            Assert.True(inp.Read(), inp.ErrorMsg);
            return inp;
        }

        /// <summary>
        /// The cell of a section's table at row, col.
        /// </summary>
        public static string Cell(SWMM5INP inp, string section, int row, int col)
        {
            return inp.TokensTable[inp.get_ktokens(section)][row, col];
        }

        /// <summary>
        /// Writes the tables of inp as a new file, reads it with a new instance and checks that
        /// every table, with its descriptions, comes back the same.
        /// </summary>
        public static SWMM5INP AssertRoundTrip(SWMM5INP inp)
        {
            inp.sFileName = "written.inp";
            inp.Write();
            SWMM5INP again = new SWMM5INP { sPath = inp.sPath, sFileName = "written.inp" };
            Assert.True(again.Read(), again.ErrorMsg);
            for (int k = 0; k < SWMM5INP.nTokens; k++)
            {
                string section = inp.Tokens[k];
                Assert.True(inp.TokensRow[k] == again.TokensRow[k], section + " rows");
                for (int i = 0; i < inp.TokensRow[k]; i++)
                {
                    for (int j = 0; j < inp.TokensCol[k]; j++)
                        Assert.True((inp.TokensTable[k][i, j] ?? "").Trim() == (again.TokensTable[k][i, j] ?? "").Trim(),
                            section + " row " + i + " column " + j + ": " + inp.TokensTable[k][i, j] + " / " + again.TokensTable[k][i, j]);
                    string[] desc = inp.TokensTableDesc[k] == null ? null : inp.TokensTableDesc[k][i];
                    string[] descAgain = again.TokensTableDesc[k] == null ? null : again.TokensTableDesc[k][i];
                    Assert.Equal(desc, descAgain);
                }
            }
            return again;
        }
    }
}
