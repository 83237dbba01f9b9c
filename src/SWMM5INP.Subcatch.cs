/*
 * Fills four sections from one pass over the subcatchments: SUBCATCHMENTS, SUBAREAS and
 * INFILTRATION get one row each, and GROUNDWATER gets a row only for subcatchments flagged for
 * groundwater. The infiltration model name is read from row 1, column 1 of the OPTIONS table, so
 * that table must be filled before this runs; the name decides both the INFILTRATION column count
 * and which fields are written. Groundwater settings are gathered in a list and written after the
 * loop, once their count is known. The method also replaces subAdjust with the pattern adjustments
 * found along the way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace EvnoMex
{
    public partial class SWMM5INP
    {
        private void pullSubcatch()
        {
            int nSubCatch = NumberOfSubcatch();
            int subC = get_ktokens("[SUBCATCHMENTS]");
            int subA = get_ktokens("[SUBAREAS]");
            int infil = get_ktokens("[INFILTRATION]");
            int options = get_ktokens("[OPTIONS]");
            int gw = get_ktokens("[GROUNDWATER]");
            List<Groundwater> gwList = new List<Groundwater>();
            // HORTON and MODIFIED_HORTON need six columns, the ID plus five values, while
            // Green-Ampt and curve-number rows use four.
            int numInfilCol = TokensTable[options][1, 1].Equals("HORTON") ||
                TokensTable[options][1, 1].Equals("MODIFIED_HORTON") ? 6 : 4;
            // A new list is made on each call, so entries from an earlier call do not remain.
            subAdjust = new List<string[]>();

            TokensTable[subC] = new string[nSubCatch, 9];
            TokensRow[subC] = nSubCatch;
            TokensCol[subC] = 9;
            TokensTableDesc[subC] = new string[nSubCatch][];

            TokensTable[subA] = new string[nSubCatch, 8];
            TokensRow[subA] = nSubCatch;
            TokensCol[subA] = 8;
            TokensTableDesc[subA] = new string[nSubCatch][];

            TokensTable[infil] = new string[nSubCatch, numInfilCol];
            TokensRow[infil] = nSubCatch;
            TokensCol[infil] = numInfilCol;
            TokensTableDesc[infil] = new string[nSubCatch][];

            // These defaults are set once, not per subcatchment, so a field that pull_Subcatch
            // leaves alone keeps the previous row's value. A pattern index still at -1 adds no
            // subAdjust entry.
            Subcatch setting = new Subcatch();
            setting.gage = -1;
            setting.outlet = -1;
            setting.outtype = -1;
            setting.width = 0.0;
            setting.area = 0.0;
            setting.fracImperv = 0.0;
            setting.slope = 0.0;
            setting.curbLength = 0.0;
            setting.NImperv = 0.0;
            setting.NPerv = 0.0;
            setting.SImperv = 0.0;
            setting.SPerv = 0.0;
            setting.routeTo1 = 0;
            setting.routeTo2 = 0;
            setting.RouteTo3 = 0;
            setting.fOutlet1 = 0.0;
            setting.fOutlet2 = 0.0;
            setting.fOutlet3 = 0.0;
            setting.MaxRate = -1.0;
            setting.MinRate = -1.0;
            setting.decay = -1.0;
            setting.MaxInfil = -1.0;
            setting.Suction = -1.0;
            setting.Ksat = -1.0;
            setting.IMD = -1.0;
            setting.curveNum = -1.0;
            setting.dryTime = -1.0;
            setting.GroundwaterFlag = 0;
            setting.nPervPattern = -1;
            setting.dStorePattern = -1;
            setting.infilPattern = -1;

            // The groundwater settings are likewise reused for every flagged subcatchment.
            Groundwater gwSet = new Groundwater();
            gwSet.sub = -1;
            gwSet.aquifer = -1;
            gwSet.node = -1;
            gwSet.surfElev = 0.0;
            gwSet.LatCoeffA1 = 0.0;
            gwSet.LatCoeffB1 = 0.0;
            gwSet.LatCoeffA2 = 0.0;
            gwSet.LatCoeffB2 = 0.0;
            gwSet.LatCoeffA3 = 0.0;
            gwSet.fixedDepth = 0.0;
            gwSet.nodeElev = 0.0;
            gwSet.bottomElev = 0.0;
            gwSet.waterTableElev = 0.0;
            gwSet.upperMoisture = 0.0;

            StringBuilder snowpack;
            int i;
            string name;
            for (i = 0; i < nSubCatch; i += 1)
            {
                pull_Subcatch(ref setting, i);
                // A fresh buffer for each row keeps the previous subcatchment's snow pack text out
                // of this one.
                snowpack = new StringBuilder(1024);
                // The name is reused as the first column of the SUBAREAS and INFILTRATION rows and
                // in the subAdjust entries.
                name = Marshal.PtrToStringAnsi(pullSubID(i));
                TokensTable[subC][i, 0] = name;
                TokensTable[subC][i, 1] = Marshal.PtrToStringAnsi(pullGageStr(setting.gage, 0));
                // An outtype of 0 means the outlet index refers to a subcatchment; any other value
                // looks it up as a node.
                TokensTable[subC][i, 2] = setting.outtype == 0 ? Marshal.PtrToStringAnsi(pullSubID(setting.outlet))
                    : Marshal.PtrToStringAnsi(pullNodeID(setting.outlet));
                // Numbers use the invariant culture, so decimals are written with a point.
                TokensTable[subC][i, 3] = setting.area.ToString("F3", CultureInfo.InvariantCulture);
                // F2 also pads, so a value of 2.5 is written as 2.50.
                TokensTable[subC][i, 4] = setting.fracImperv.ToString("F2", CultureInfo.InvariantCulture);
                TokensTable[subC][i, 5] = setting.width.ToString("F2", CultureInfo.InvariantCulture);
                TokensTable[subC][i, 6] = setting.slope.ToString(CultureInfo.InvariantCulture);
                TokensTable[subC][i, 7] = setting.curbLength.ToString(CultureInfo.InvariantCulture);
                exportSubSnowID(i, snowpack);
                TokensTable[subC][i, 8] = snowpack.ToString();

                TokensTable[subA][i, 0] = name;
                TokensTable[subA][i, 1] = setting.NImperv.ToString(CultureInfo.InvariantCulture);
                TokensTable[subA][i, 2] = setting.NPerv.ToString(CultureInfo.InvariantCulture);
                TokensTable[subA][i, 3] = setting.SImperv.ToString("F2", CultureInfo.InvariantCulture);
                TokensTable[subA][i, 4] = setting.SPerv.ToString("F2", CultureInfo.InvariantCulture);
                TokensTable[subA][i, 5] = setting.PctZero.ToString(CultureInfo.InvariantCulture);
                // When all three route fields are zero, the row is written as OUTLET with no
                // percentage.
                if (setting.routeTo1 == 0 && setting.routeTo2 == 0 && setting.RouteTo3 == 0)
                {
                    TokensTable[subA][i, 6] = "OUTLET";
                    TokensTable[subA][i, 7] = "";
                }
                else if (setting.routeTo1 == 0 && setting.routeTo2 == 0 && setting.RouteTo3 != 0)
                {
                    // When only the third route field is set, the row is IMPERVIOUS with percent
                    // (fOutlet1 - fOutlet3) * 100; for example, 1.0 and 0.25 give 75.
                    TokensTable[subA][i, 6] = "IMPERVIOUS";
                    TokensTable[subA][i, 7] = ((setting.fOutlet1 - setting.fOutlet3) * 100.0).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    // Any other mix, including a nonzero first or second route field, is written
                    // as PERVIOUS with percent (1 - fOutlet1) * 100; for example, fOutlet1 of 0.5
                    // gives 50.
                    TokensTable[subA][i, 6] = "PERVIOUS";
                    TokensTable[subA][i, 7] = ((-1 * (setting.fOutlet1 - 1.0)) * 100.0).ToString(CultureInfo.InvariantCulture);
                }

                // The same model name that sized the table picks the fields here, and this Horton
                // branch fills all six columns.
                if (TokensTable[options][1, 1].Equals("HORTON") ||
                    TokensTable[options][1, 1].Equals("MODIFIED_HORTON"))
                {
                    TokensTable[infil][i, 0] = name;
                    TokensTable[infil][i, 1] = setting.MaxRate.ToString(CultureInfo.InvariantCulture);
                    TokensTable[infil][i, 2] = setting.MinRate.ToString(CultureInfo.InvariantCulture);
                    TokensTable[infil][i, 3] = setting.decay.ToString(CultureInfo.InvariantCulture);
                    // dryTime is written here as its absolute value, while the curve-number branch
                    // keeps its sign.
                    TokensTable[infil][i, 4] = Math.Abs(setting.dryTime).ToString(CultureInfo.InvariantCulture);
                    TokensTable[infil][i, 5] = setting.MaxInfil.ToString(CultureInfo.InvariantCulture);

                }
                else if (TokensTable[options][1, 1].Equals("GREEN_AMPT") ||
                    TokensTable[options][1, 1].Equals("MODIFIED_GREEN_AMPT"))
                {
                    // Suction, Ksat and IMD fill the three columns after the name.
                    TokensTable[infil][i, 0] = name;
                    TokensTable[infil][i, 1] = setting.Suction.ToString(CultureInfo.InvariantCulture);
                    TokensTable[infil][i, 2] = setting.Ksat.ToString(CultureInfo.InvariantCulture);
                    TokensTable[infil][i, 3] = setting.IMD.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    // Any other model name lands here as curve number: the second value is the
                    // fixed text .5, and dryTime keeps two decimals.
                    TokensTable[infil][i, 0] = name;
                    TokensTable[infil][i, 1] = setting.curveNum.ToString("F2", CultureInfo.InvariantCulture);
                    TokensTable[infil][i, 2] = ".5";
                    TokensTable[infil][i, 3] = setting.dryTime.ToString("F2", CultureInfo.InvariantCulture);
                }

                // Only a flag of exactly 1 adds a groundwater entry, which pull_GW reads by the
                // subcatchment index.
                if (setting.GroundwaterFlag == 1)
                {
                    pull_GW(ref gwSet, i);
                    gwList.Add(gwSet);
                }

                // Each pattern index other than -1 adds a kind, subcatchment name and pattern ID
                // entry, in the order DSTORE, N-PERV, INFIL.
                if (setting.dStorePattern != -1)
                {
                    subAdjust.Add(new string[] { "DSTORE", name, Marshal.PtrToStringAnsi(pullPatternID(setting.dStorePattern)) });
                }
                if (setting.nPervPattern != -1)
                {
                    subAdjust.Add(new string[] { "N-PERV", name, Marshal.PtrToStringAnsi(pullPatternID(setting.nPervPattern)) });
                }
                if (setting.infilPattern != -1)
                {
                    subAdjust.Add(new string[] { "INFIL", name, Marshal.PtrToStringAnsi(pullPatternID(setting.infilPattern))});
                }

            }
            // The table is sized from the collected entries, so GROUNDWATER has exactly one row
            // per flagged subcatchment and none when no subcatchment is flagged.
            TokensTable[gw] = new string[gwList.Count, 14];
            TokensRow[gw] = gwList.Count;
            TokensCol[gw] = 14;
            TokensTableDesc[gw] = new string[gwList.Count][];

            // i restarts at 0 to number the groundwater rows.
            i = 0;
            foreach (Groundwater g in gwList)
            {
                // Subcatchment, aquifer and node indexes are turned back into IDs.
                TokensTable[gw][i, 0] = Marshal.PtrToStringAnsi(pullSubID(g.sub));
                TokensTable[gw][i, 1] = Marshal.PtrToStringAnsi(pullAquiferID(g.aquifer));
                TokensTable[gw][i, 2] = Marshal.PtrToStringAnsi(pullNodeID(g.node));
                TokensTable[gw][i, 3] = g.surfElev.ToString(CultureInfo.InvariantCulture);
                TokensTable[gw][i, 4] = g.LatCoeffA1.ToString(CultureInfo.InvariantCulture);
                TokensTable[gw][i, 5] = g.LatCoeffB1.ToString(CultureInfo.InvariantCulture);
                TokensTable[gw][i, 6] = g.LatCoeffA2.ToString(CultureInfo.InvariantCulture);
                TokensTable[gw][i, 7] = g.LatCoeffB2.ToString(CultureInfo.InvariantCulture);
                TokensTable[gw][i, 8] = g.LatCoeffA3.ToString(CultureInfo.InvariantCulture);
                TokensTable[gw][i, 9] = g.fixedDepth.ToString(CultureInfo.InvariantCulture);
                // A value equal to -99999.0 is written as an empty cell. The three elevations
                // round to whole numbers with F0, and upperMoisture rounds to two decimals.
                TokensTable[gw][i, 10] = g.nodeElev == -99999.0 ? "" : g.nodeElev.ToString("F0", CultureInfo.InvariantCulture);
                TokensTable[gw][i, 11] = g.bottomElev == -99999.0 ? "" : g.bottomElev.ToString("F0", CultureInfo.InvariantCulture);
                TokensTable[gw][i, 12] = g.waterTableElev == -99999.0 ? "" : g.waterTableElev.ToString("F0", CultureInfo.InvariantCulture);
                TokensTable[gw][i, 13] = g.upperMoisture == -99999.0 ? "" : g.upperMoisture.ToString("F2", CultureInfo.InvariantCulture);
                i += 1;
            }
            gwList = null;
        }
    }
}
