/*
 * Builds the LOADINGS table with one row per loading entry: subcatchment ID, pollutant ID and the
 * amount. The two IDs are looked up from the indexes that pull_Loading stores in one shared value.
 */
using System.Globalization;
using System.Runtime.InteropServices;

namespace EvnoMex
{
    public partial class SWMM5INP
    {
        private void pullLoading()
        {
            int nLoading = NumLoading();
            int loadG = get_ktokens("[LOADINGS]");
            Loading setting = new Loading();
            TokensTable[loadG] = new string[nLoading, 3];
            TokensRow[loadG] = nLoading;
            TokensCol[loadG] = 3;
            TokensTableDesc[loadG] = new string[nLoading][];
            // These are set once before the loop, so later rows start from whatever the previous
            // pull left.
            setting.Subcatch = -1;
            setting.Pollut = -1;
            setting.Bu = 0.0;
            for (int i = 0; i < nLoading; i += 1)
            {
                pull_Loading(ref setting, i);
                TokensTable[loadG][i, 0] = Marshal.PtrToStringAnsi(pullSubID(setting.Subcatch));
                TokensTable[loadG][i, 1] = Marshal.PtrToStringAnsi(pullPolluteID( setting.Pollut));
                TokensTable[loadG][i, 2] = setting.Bu.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
