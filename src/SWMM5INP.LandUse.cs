/*
 * Builds the LANDUSES table with one row per land use: its ID, looked up by the same loop index,
 * followed by the three sweeping values from pull_LandUse in the default invariant number format.
 */
using System.Globalization;
using System.Runtime.InteropServices;

namespace EvnoMex
{
    public partial class SWMM5INP
    {
        private void pullLandUse()
        {
            int nLandU = NumLanduse();
            int landG = get_ktokens("[LANDUSES]");
            LandUse setting = new LandUse();
            TokensTable[landG] = new string[nLandU, 4];
            TokensRow[landG] = nLandU;
            TokensCol[landG] = 4;
            TokensTableDesc[landG] = new string[nLandU][];
            for (int i = 0; i < nLandU; i += 1)
            {
                // The one setting value is reused without a reset, so pull_LandUse must fill every
                // field read below.
                pull_LandUse(ref setting, i);
                TokensTable[landG][i, 0] = Marshal.PtrToStringAnsi(pullLandUseID(i));
                TokensTable[landG][i, 1] = setting.sweepInt.ToString(CultureInfo.InvariantCulture);
                TokensTable[landG][i, 2] = setting.sweepRem.ToString(CultureInfo.InvariantCulture);
                TokensTable[landG][i, 3] = setting.lastSweep.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
