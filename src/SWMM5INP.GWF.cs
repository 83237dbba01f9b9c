/*
 * Builds the GWF table. For each groundwater flow entry it writes the subcatchment ID, the flow
 * kind and the expression text returned by pull_GWFExpr for the same index.
 */
using System.Runtime.InteropServices;
 namespace EvnoMex
{
    public partial class SWMM5INP
    {
        private void pullGWF()
        {
            int nGWF = NumGWF();
            int gwfG = get_ktokens("[GWF]");
            GWF setting = new GWF();
            setting.subcatch = -1;
            setting.type = 0;
            TokensTable[gwfG] = new string[nGWF, 3];
            TokensRow[gwfG] = nGWF;
            TokensCol[gwfG] = 3;
            TokensTableDesc[gwfG] = new string[nGWF][];
            for (int i = 0; i < nGWF; i += 1)
            {
                pull_GWF(ref setting, i);
                TokensTable[gwfG][i, 0] = Marshal.PtrToStringAnsi(pullSubID(setting.subcatch));
                // Type 0 is written as LATERAL and any other value as DEEP.
                TokensTable[gwfG][i, 1] = setting.type == 0 ? "LATERAL" : "DEEP" ;
                TokensTable[gwfG][i, 2] = Marshal.PtrToStringAnsi(pull_GWFExpr(i));
            }
        }
    }
}
