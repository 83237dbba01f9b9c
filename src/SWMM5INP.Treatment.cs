/*
 * Builds the TREATMENT table with one row per treatment entry. Each row holds the node ID and
 * pollutant ID looked up from the indexes that pull_Treatment stores, plus the expression text
 * that pull_TreatmentExpr returns for the same entry index.
 */
using System.Runtime.InteropServices;

namespace EvnoMex
{
    public partial class SWMM5INP
    {
        private void pullTreatment()
        {
            int nTreatment = NumTreatment();
            int treatmentG = get_ktokens("[TREATMENT]");
            Treatment setting = new Treatment();
            // These are set once before the loop, so later rows start from the previous pull's
            // values.
            setting.node = -1;
            setting.pollut = -1;
            TokensTable[treatmentG] = new string[nTreatment, 3];
            TokensRow[treatmentG] = nTreatment;
            TokensCol[treatmentG] = 3;
            TokensTableDesc[treatmentG] = new string[nTreatment][];
            for (int i = 0; i < nTreatment; i += 1)
            {
                pull_Treatment(ref setting, i);
                TokensTable[treatmentG][i, 0] = Marshal.PtrToStringAnsi(pullNodeID(setting.node));
                TokensTable[treatmentG][i, 1] = Marshal.PtrToStringAnsi(pullPolluteID(setting.pollut));
                TokensTable[treatmentG][i, 2] = Marshal.PtrToStringAnsi(pull_TreatmentExpr(i));
            }
        }
    }
}
