/*
 * Builds the COVERAGES table with one row per coverage entry, holding its subcatchment ID, land
 * use ID and percentage, from the indexes that pull_Coverage places in one shared Coverage value.
 */
using System.Globalization;
using System.Runtime.InteropServices;

namespace EvnoMex
{
    public partial class SWMM5INP
    {
        private void pullCoverage()
        {
            int nCov = NumCoverage();
            int covG = get_ktokens("[COVERAGES]");
            Coverage setting = new Coverage();
            TokensTable[covG] = new string[nCov, 3];
            TokensRow[covG] = nCov;
            TokensCol[covG] = 3;
            TokensTableDesc[covG] = new string[nCov][];
            // These are set once before the loop, not per row, so an unset field keeps the
            // previous row's value.
            setting.Subcatch = -1;
            setting.LandUse = -1;
            setting.pct = 0.0;
            for (int i = 0; i < nCov; i += 1)
            {
                pull_Coverage(ref setting, i);
                TokensTable[covG][i, 0] = Marshal.PtrToStringAnsi(pullSubID(setting.Subcatch));
                TokensTable[covG][i, 1] = Marshal.PtrToStringAnsi(pullLandUseID(setting.LandUse));
                TokensTable[covG][i, 2] = setting.pct.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
