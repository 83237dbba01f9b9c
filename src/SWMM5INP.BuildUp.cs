/*
 * Builds the BUILDUP table with one row per build-up entry. The land use and pollutant indexes
 * become IDs, and the function and per-unit codes become names.
 */
using System.Globalization;
using System.Runtime.InteropServices;

namespace EvnoMex
{
    public partial class SWMM5INP
    {
        private void pullBuildUp()
        {
            int nBUp = NumBuildUp();
            int buildG = get_ktokens("[BUILDUP]");
            BuildUp setting = new BuildUp();
            TokensTable[buildG] = new string[nBUp, 7];
            TokensRow[buildG] = nBUp;
            TokensCol[buildG] = 7;
            TokensTableDesc[buildG] = new string[nBUp][];
            // Codes 0 (NONE) through 4 (EXT) give names, and code 5 yields a null cell.
            string[] functions = new string[] { "NONE", "POW", "EXP", "SAT", "EXT", null };
            // Code 0 is AREA and 1 is CURB, while 2 gives null.
            string[] perUnits = new string[] { "AREA", "CURB", null };
            for (int i = 0; i < nBUp; i += 1)
            {
                // The four indexes are reset to -1 before each pull, so a field that pull_BuildUp
                // leaves unset does not carry the previous row's index into this row.
                setting.LandUseIndex = -1;
                setting.Poll = -1;
                setting.func = -1;
                setting.PerUnit = -1;
                pull_BuildUp(ref setting, i);
                TokensTable[buildG][i, 0] = Marshal.PtrToStringAnsi(pullLandUseID(setting.LandUseIndex));
                TokensTable[buildG][i, 1] = Marshal.PtrToStringAnsi(pullPolluteID(setting.Poll));
                TokensTable[buildG][i, 2] = functions[setting.func];
                TokensTable[buildG][i, 3] = setting.Coeff1.ToString(CultureInfo.InvariantCulture);
                TokensTable[buildG][i, 4] = setting.Coeff2.ToString(CultureInfo.InvariantCulture);
                TokensTable[buildG][i, 5] = setting.Coeff3.ToString(CultureInfo.InvariantCulture);
                TokensTable[buildG][i, 6] = perUnits[setting.PerUnit];
            }
        }
    }
}
