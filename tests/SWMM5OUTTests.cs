using System;
using System.IO;
using System.Text;
using EvnoMex;
using Xunit;

namespace EvnoMex.Tests
{
    public class SWMM5OUTTests
    {
        static readonly string[] Subs = { "S1" }, Nodes = { "J1", "OUT" }, Links = { "C1" }, Pollutants = { "TSS" };
        const int Periods = 3;
        static readonly DateTime Start = new DateTime(2020, 1, 1);

        // Every value tells where it lies: period * 1000 + its position within the period.
        static float Value(int period, int position) { return period * 1000 + position; }

        /// <summary>
        /// Writes a results file: seven header values, the names, the periods, six closing values.
        /// </summary>
        static string WriteResults(int magicEnd = 516114522, int version = 51015, int errorCode = 0)
        {
            string path = Path.Combine(TestFiles.NewFolder(), "model.out");
            using (var bw = new BinaryWriter(File.Create(path), Encoding.ASCII))
            {
                // The opening magic number must equal the closing one, and the version must be one
                // the reader accepts.
                foreach (int v in new[] { 516114522, version, 0, Subs.Length, Nodes.Length, Links.Length, Pollutants.Length })
                    bw.Write(v);
                // Both leading closing values point at this name block.
                int idStart = (int)bw.BaseStream.Position;
                foreach (string[] names in new[] { Subs, Nodes, Links, Pollutants })
                    foreach (string name in names)
                    {
                        // Each name is a 4-byte length followed by that many ASCII bytes, with no
                        // terminator.
                        bw.Write(name.Length);
                        bw.Write(Encoding.ASCII.GetBytes(name));
                    }
                int outputStart = (int)bw.BaseStream.Position;
                // Per period: 9 values per subcatchment, 7 per node, 6 per link and 15 system
                // values, here 9 + 14 + 6 + 15 = 44 floats.
                int perPeriod = Subs.Length * 9 + Nodes.Length * 7 + Links.Length * 6 + 15;
                for (int t = 0; t < Periods; t++)
                {
                    // Each period opens with its date as an OLE Automation double, ahead of its
                    // floats.
                    bw.Write(Start.AddHours(t).ToOADate());
                    for (int p = 0; p < perPeriod; p++)
                        bw.Write(Value(t, p));
                }
                // These six values close the file.
                foreach (int v in new[] { idStart, idStart, outputStart, Periods, errorCode, magicEnd })
                    bw.Write(v);
            }
            return path;
        }

        [Fact]
        public void ReadsNamesTimeStepsAndValues()
        {
            var output = new SWMM5OUT(WriteResults());
            Assert.True(output.IsValidFile());
            Assert.Equal(3, output.GetNumPeriods());

            output.ReadObjectNames();
            Assert.Equal(Subs, output.GetSubNames());
            Assert.Equal(Nodes, output.GetNodeNames());
            Assert.Equal(Links, output.GetLinkNames());
            Assert.Equal(Pollutants, output.GetPollutNames());

            Assert.Equal(new[] { Start, Start.AddHours(1), Start.AddHours(2) }, output.ReadAllTimeSteps());
            Assert.Equal(Start.AddHours(2), output.ReadExtractionEndTime());

            // One period: S1 has 9 values (0-8), J1 and OUT 7 each (9-22), C1 6 (23-28), then 15.
            Assert.Equal(Value(1, 3), output.ReadSubDataAtTimeStep(1, 0, 3));
            // Node 1, variable 0 lies after S1's 9 and J1's 7 values: position 16.
            Assert.Equal(Value(2, 16), output.ReadNodeDataAtTimeStep(2, 1, 0));
            // Link 0, variable 5 is position 23 + 5 = 28.
            Assert.Equal(Value(0, 28), output.ReadLinkDataAtTimeStep(0, 0, 5));
            Assert.Equal(Value(1, 9), output.ReadNodeDataAtTimeStep(1, 0)[0]);
            Assert.Equal(6, output.ReadLinkDataAtTimeStep(1, 0).Length);

            // The Seek methods read through the stream opened by OutOpen.
            Assert.True(output.OutOpen());
            Assert.Equal(Value(2, 8), output.SeekSubDataAtTimeStep(2, 0, 8));
            Assert.Equal(Value(1, 22), output.SeekNodeDataAtTimeStep(1, 1)[6]);
            Assert.Equal(Value(0, 23), output.SeekLinkDataAtTimeStep(0, 0)[0]);
            output.OutClose();

            double[] ts;
            float[,,] sub, node, link;
            float[,] sys;
            output.ReadAllTimeSeriesData(out ts, out sub, out node, out link, out sys);
            Assert.Equal(Start.AddHours(1).ToOADate(), ts[1]);
            Assert.Equal(Value(2, 4), sub[2, 0, 4]);
            Assert.Equal(Value(1, 17), node[1, 1, 1]);
            Assert.Equal(Value(2, 26), link[2, 0, 3]);
            // System values follow the 29 object values, so index 14 is position 43.
            Assert.Equal(Value(1, 29 + 14), sys[1, 14]);
        }

        [Theory]
        [InlineData(12345, 51015, 0)]
        [InlineData(516114522, 52004, 0)]
        [InlineData(516114522, 51015, 3)]
        public void RefusesAFileWithOtherMagicNumberVersionOrError(int magicEnd, int version, int errorCode)
        {
            // Any one of these makes the file invalid: a different closing magic number, another
            // version, or a nonzero error code.
            Assert.False(new SWMM5OUT(WriteResults(magicEnd, version, errorCode)).IsValidFile());
        }
    }
}
