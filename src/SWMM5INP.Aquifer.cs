/*
 * Builds the AQUIFERS table with one row per aquifer: the ID, twelve numeric properties and an
 * evaporation pattern text. For each index, pull_Aquifer fills one shared Aquifer value,
 * pullAquiferID supplies the ID as an ANSI string pointer, and exportEvapPat writes the pattern
 * into a buffer. The row and column counts go into TokensRow and TokensCol beside the table, and
 * TokensTableDesc gets one empty slot per row.
 */
using System.Globalization;
using System.Text;
using System.Runtime.InteropServices;
namespace EvnoMex
{
    public partial class SWMM5INP
    {
        private void pullAquifer()
        {
            int nAqui = NumAquifer();
            int aquiG = get_ktokens("[AQUIFERS]");
            Aquifer setting = new Aquifer();
            TokensTable[aquiG] = new string[nAqui, 14];
            TokensRow[aquiG] = nAqui;
            TokensCol[aquiG] = 14;
            TokensTableDesc[aquiG] = new string[nAqui][];
            StringBuilder evapPattern;
            for (int i = 0; i < nAqui; i += 1)
            {
                // The one setting value serves every row, so a field that pull_Aquifer does not
                // set keeps the previous row's value.
                pull_Aquifer(ref setting, i);
                // A fresh buffer for each row keeps the previous aquifer's pattern out of this
                // one.
                evapPattern = new StringBuilder(1024);
                TokensTable[aquiG][i, 0] = Marshal.PtrToStringAnsi(pullAquiferID(i));
                TokensTable[aquiG][i, 1] = setting.porosity.ToString(CultureInfo.InvariantCulture);
                TokensTable[aquiG][i, 2] = setting.wiltingPoint.ToString(CultureInfo.InvariantCulture);
                // F2 and F1 round to two or one decimals, so 5.04 written with F1 becomes 5.0; the
                // unformatted columns use the default invariant format.
                TokensTable[aquiG][i, 3] = setting.fieldCapacity.ToString("F2", CultureInfo.InvariantCulture);
                TokensTable[aquiG][i, 4] = setting.conductivity.ToString("F1", CultureInfo.InvariantCulture);
                TokensTable[aquiG][i, 5] = setting.conductSlope.ToString("F1", CultureInfo.InvariantCulture);
                TokensTable[aquiG][i, 6] = setting.tensionSlope.ToString("F1", CultureInfo.InvariantCulture);
                TokensTable[aquiG][i, 7] = setting.upperEvapFrac.ToString(CultureInfo.InvariantCulture);
                TokensTable[aquiG][i, 8] = setting.lowerEvapDepth.ToString("F1", CultureInfo.InvariantCulture);
                TokensTable[aquiG][i, 9] = setting.lowerLossCoeff.ToString(CultureInfo.InvariantCulture);
                TokensTable[aquiG][i, 10] = setting.bottomElev.ToString("F1", CultureInfo.InvariantCulture);
                TokensTable[aquiG][i, 11] = setting.waterTableElev.ToString("F1", CultureInfo.InvariantCulture);
                TokensTable[aquiG][i, 12] = setting.upperMoisture.ToString("F2", CultureInfo.InvariantCulture);
                exportEvapPat(i, evapPattern);
                TokensTable[aquiG][i, 13] = evapPattern.ToString();
            }
        }
    }
}
