/*
 * Builds the WASHOFF table of seven columns from the entries that pull_WashOff reads. Each row
 * holds the land use and pollutant IDs from their stored indexes, the function name, then two
 * coefficients and two removal values in the default invariant format.
 */
using System.Globalization;
using System.Runtime.InteropServices;

namespace EvnoMex
{
    public partial class SWMM5INP
    {
        /// <summary>
        /// Writes one WASHOFF row per entry. The function code indexes the function names.
        /// </summary>
        private void pullWashOff()
        {
            int nWOff = NumWashOff();
            int washG = get_ktokens("[WASHOFF]");
            // The trailing null makes the last code write an empty field.
            string[] functions = new string[] { "NONE", "EXP", "RC", "EMC", null };
            WashOff setting = new WashOff();
            TokensTable[washG] = new string[nWOff, 7];
            TokensRow[washG] = nWOff;
            TokensCol[washG] = 7;
            TokensTableDesc[washG] = new string[nWOff][];
            // These are set once before the loop rather than per row, so a field that pull_WashOff
            // does not set keeps the previous entry's value.
            setting.LandUseIndex = -1;
            setting.Poll = -1;
            setting.func = -1;
            setting.Coeff1 = 0.0;
            setting.Coeff2 = 0.0;
            setting.SweepRmv1 = 0.0;
            setting.BmpRmv1 = 0.0;
            for (int i = 0; i < nWOff; i += 1)
            {
                pull_WashOff(ref setting, i);
                TokensTable[washG][i, 0] = Marshal.PtrToStringAnsi(pullLandUseID(setting.LandUseIndex));
                TokensTable[washG][i, 1] = Marshal.PtrToStringAnsi(pullPolluteID(setting.Poll));
                // Codes 0 to 3 give NONE, EXP, RC and EMC, so code 2 writes RC.
                TokensTable[washG][i, 2] = functions[setting.func];
                TokensTable[washG][i, 3] = setting.Coeff1.ToString(CultureInfo.InvariantCulture);
                TokensTable[washG][i, 4] = setting.Coeff2.ToString(CultureInfo.InvariantCulture);
                TokensTable[washG][i, 5] = setting.SweepRmv1.ToString(CultureInfo.InvariantCulture);
                TokensTable[washG][i, 6] = setting.BmpRmv1.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
