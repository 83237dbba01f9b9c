/*
 * Builds the POLLUTANTS table with one row per pollutant and eleven columns. After pull_Pollute
 * fills the shared settings, the pollutant ID goes in column 0 and a switch writes only columns 1
 * through Ntoks - 1, so columns past the pollutant's token count stay null. Unit codes and
 * co-pollutant indexes are turned into names.
 */
using System.Globalization;
using System.Runtime.InteropServices;

namespace EvnoMex
{
    public partial class SWMM5INP
    {
        private void pullPollutants()
        {
            int nPollutes = NumPollutes();
            int pollutant = get_ktokens("[POLLUTANTS]");
            TokensTable[pollutant] = new string[nPollutes, 11];
            TokensRow[pollutant] = nPollutes;
            TokensCol[pollutant] = 11;
            TokensTableDesc[pollutant] = new string[nPollutes][];

            Pollute setting = new Pollute();
            string polluteID = "";
            // These defaults are set once before the loop, not per pollutant, so a field that
            // pull_Pollute leaves alone keeps the previous pollutant's value.
            setting.units = 0;
            setting.pptConcen = 0.0; setting.gwConcen = 0.0; setting.rdiiConcen = 0.0; setting.kDecay = 0.0;
            setting.snowOnly = 0; setting.coPollut = 0; setting.coFraction = 0.0;
            setting.dwfConcen = 0.0; setting.initConcen = 0.0; setting.Ntoks = 0;

            // Unit code 0 is MG/L, 1 is UG/L and 2 is #/L.
            string[] unitNames = new string[] { "MG/L", "UG/L", "#/L" };
            for (int i = 0; i < nPollutes; i += 1)
            {
                pull_Pollute(ref setting, i);
                polluteID = Marshal.PtrToStringAnsi(pullPolluteID(i));
                TokensTable[pollutant][i, 0] = polluteID;
                // For example, Ntoks 5 fills columns 1 to 4 and leaves 5 to 10 null. Ntoks of 1 or
                // less writes only the ID, and values of j above 10 match no case.
                for (int j = 1; j < setting.Ntoks; j += 1)
                {
                    switch (j)
                    {
                        case 1:
                            TokensTable[pollutant][i, 1] = unitNames[setting.units];
                            break;
                        case 2:
                            TokensTable[pollutant][i, 2] = setting.pptConcen.ToString(CultureInfo.InvariantCulture);
                            break;
                        case 3:
                            TokensTable[pollutant][i, 3] = setting.gwConcen.ToString(CultureInfo.InvariantCulture);
                            break;
                        case 4:
                            TokensTable[pollutant][i, 4] = setting.rdiiConcen.ToString(CultureInfo.InvariantCulture);
                            break;
                        case 5:
                            TokensTable[pollutant][i, 5] = setting.kDecay.ToString(CultureInfo.InvariantCulture);
                            break;
                        case 6:
                            // A zero flag is written as NO and any other value as YES.
                            TokensTable[pollutant][i, 6] = setting.snowOnly == 0 ? "NO" : "YES";
                            break;
                        case 7:
                            // A co-pollutant index of -1 is written as *, and any other index as
                            // that pollutant's ID.
                            TokensTable[pollutant][i,7] = setting.coPollut == -1 ? "*" : Marshal.PtrToStringAnsi(pullPolluteID(setting.coPollut));
                            break;
                        case 8:
                            // With no co-pollutant, the fraction is written as 0.0 whatever
                            // coFraction holds.
                            TokensTable[pollutant][i,8] = setting.coPollut == -1 ? "0.0" : setting.coFraction.ToString(CultureInfo.InvariantCulture);
                            break;
                        case 9:
                            TokensTable[pollutant][i,9] =setting.dwfConcen.ToString(CultureInfo.InvariantCulture);
                            break;
                        case 10:
                            TokensTable[pollutant][i,10] = setting.initConcen.ToString(CultureInfo.InvariantCulture);
                            break;
                    }
                }
            }
        }
    }
}
