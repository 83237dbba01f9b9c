using System.IO;
using System.Windows.Forms;
using EvnoMex;
using Xunit;

namespace EvnoMex.Tests
{
    public class SWMM5HydrogDatTests
    {
        static readonly string[] Names = { "B1", "B2" };
        /// <summary>
        /// B1 has two zeros at each end and B2 has none in front, so the clipping shows on both
        /// sides and on a series that needs none.
        /// </summary>
        static readonly double[][] Data = { new[] { 0.0, 0.0, 12.5, 3.25, 0.0, 0.0 }, new[] { 1.0, 0.0 } };

        /// <summary>
        /// Each time is the value's index times the 5-minute step: B1 starts at index 1 (5.00) and
        /// B2 at index 0 (0.00), so one zero stays on each side.
        /// </summary>
        static readonly string[] Expected = {
            " Output hydrograph for each sub-basin. Note that",
            " The first line is the basin ID",
            " the first column is time in minutes",
            " and the second column is runoff in CFS.",
            " B1",
            "     5.00     0.000",
            "     10.00    12.500",
            "     15.00     3.250",
            "     20.00     0.000",
            " B2",
            "     0.00     1.000",
            "     5.00     0.000" };

        [Fact]
        public void WritesEachBasinWithoutItsOuterZeros()
        {
            string path = Path.Combine(TestFiles.NewFolder(), "hydrographs.dat");
            new SWMM5HydrogDat(path).Write(5.0, Names, Data, "CFS");
            Assert.Equal(Expected, File.ReadAllLines(path));
        }

        [Fact]
        public void ShowsProgressWhileWriting()
        {
            string path = Path.Combine(TestFiles.NewFolder(), "hydrographs.dat");
            var label = new ToolStripStatusLabel();
            var bar = new ToolStripProgressBar();
            new SWMM5HydrogDat(path).Write(5.0, Names, Data, label, bar, "CFS");
            Assert.Equal(Expected, File.ReadAllLines(path));
            // After the last basin the label shows the count of the final one.
            Assert.Equal("Writing subcatchment 2 / 2", label.Text);
            Assert.Equal(2, bar.Maximum);
            Assert.Equal(2, bar.Value);
        }

        /// <summary>
        /// j is the first index kept and k the last; an all-zero series gives j past k, so no value
        /// falls between them.
        /// </summary>
        [Theory]
        [InlineData(new[] { 0.0, 0.0, 5.0, 3.0, 0.0, 0.0 }, 1, 4)]
        [InlineData(new[] { 2.0, 0.0, 4.0 }, 0, 2)]
        [InlineData(new[] { 0.0, 0.0, 0.0 }, 2, 1)]
        public void ClipZerosKeepsOneZeroOnEachSide(double[] values, int lead, int trail)
        {
            int j, k;
            new SWMM5HydrogDat("unused").ClipZeros(values, out j, out k);
            Assert.Equal(lead, j);
            Assert.Equal(trail, k);
        }
    }
}
