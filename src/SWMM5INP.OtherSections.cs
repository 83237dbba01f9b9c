/*
 * Converts the model's object data for several input-file sections into rows of text tokens. Each
 * pull method finds its section's slot with get_ktokens and fills four parallel arrays at that
 * index: TokensTable with the cell strings, TokensRow and TokensCol with the sizes, and
 * TokensTableDesc with one empty slot per row. Object counts come from Num* calls and fields from
 * pull_* calls into a reused struct passed by ref. IDs are read back as ANSI strings from the
 * returned pointers, and numbers are written with the invariant culture. Where a section's row
 * count depends on object types, the method pulls every object first, sizes the table, and only
 * then writes rows, so the count and the writing loop must stay in step.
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
        ////////////////// PULL FUNCTIONS
        private void pullDWF()
        {
            // Writes one four-column row per [DWF] entry: node ID, pollutant ID, average value,
            // and a single cell holding the quoted pattern names.
            int r = NumDWF();
            int t = get_ktokens("[DWF]");
            DWF dwf = new DWF();
            // The struct is created once and reused for every entry. Node, pollutant and average
            // are preset only here, while the four pattern indices are also reset at the top of
            // each pass, so a pull that leaves a pattern slot untouched shows it as missing
            // instead of repeating the previous entry's pattern.
            dwf.node = -1; dwf.pollut = -1; dwf.pat1 = -1; dwf.pat2 = -1; dwf.pat3 = -1; dwf.pat4 = -1; dwf.avg = 0.0;
            // The table has exactly one row per entry, and TokensTableDesc gets r inner slots that
            // stay null here.
            TokensTable[t] = new string[r, 4]; TokensRow[t] = r; TokensCol[t] = 4; TokensTableDesc[t] = new string[r][];
            for (int i = 0; i < r; i++)
            {
                dwf.pat1 = -1; dwf.pat2 = -1; dwf.pat3 = -1; dwf.pat4 = -1;
                pull_DWF(ref dwf, i);
                string pats = "";
                TokensTable[t][i, 0] = Marshal.PtrToStringAnsi(pullNodeID(dwf.node));
                TokensTable[t][i, 1] = Marshal.PtrToStringAnsi(pullPolluteID(dwf.pollut));
                TokensTable[t][i, 2] = dwf.avg.ToString(CultureInfo.InvariantCulture);
                // The first three pattern slots are always written, as "" when the index is
                // negative, so their positions are kept. For example, only pat2 set to P gives
                // "\"\" \"P\" \"\"". A fourth quoted name is appended only when pat4 is set.
                string pat1 = dwf.pat1 >= 0 ? Marshal.PtrToStringAnsi(pullPatternID(dwf.pat1)) : "";
                string pat2 = dwf.pat2 >= 0 ? Marshal.PtrToStringAnsi(pullPatternID(dwf.pat2)) : "";
                string pat3 = dwf.pat3 >= 0 ? Marshal.PtrToStringAnsi(pullPatternID(dwf.pat3)) : "";
                pats = "\"" + pat1 + "\" \"" + pat2 + "\" \"" + pat3 + "\"";
                if (dwf.pat4 >= 0) pats += " \"" + Marshal.PtrToStringAnsi(pullPatternID(dwf.pat4)) + "\"";
                TokensTable[t][i, 3] = pats;
            }
        }
        /// <summary>
        /// Writes a header row for each hydrograph group (ID, gage ID and seven blank cells), then
        /// one nine-column row for each month and term that has data.
        /// </summary>
        private void pullUnitHyd()
        {
            /* count units */
            int uh = NumUnitHydro();
            int t = get_ktokens("[HYDROGRAPHS]");
            // The table is sized by NumUH, while the loop runs over NumUnitHydro groups and
            // advances count across all of them. The two counts must agree: one header per group
            // plus one row per stored month and term. For example, a group with data only for
            // All/Short and Jan/Long needs three rows.
            int units = NumUH();
            TokensTable[t] = new string[units, 9]; TokensRow[t] = units; TokensCol[t] = 9; TokensTableDesc[t] = new string[units][];
            int count = 0;
            string[] months = { "All", "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
            string[] terms = { "Short", "Medium", "Long" };
            double r, dmax, drecov, dinit;
            // unit.raingage is preset only once, before the loop, and each pull_UnitHydro
            // overwrites the reused struct.
            UnitHydNames unit = new UnitHydNames(); string uID = ""; unit.raingage = -1;

            for (int i = 0; i < uh; i++)
            {
                pull_UnitHydro(ref unit, i);
                uID = Marshal.PtrToStringAnsi(pullUnitHydID(i));
                TokensTable[t][count, 0] = uID; TokensTable[t][count, 1] = Marshal.PtrToStringAnsi(pullGageStr(unit.raingage, 0));
                // Columns 2 to 8 of the header row are blanked so that the header row carries only
                // the ID and the gage.
                for (int j = 2; j < 9; j++) TokensTable[t][count, j] = "";
                count++;
                // Month index 0 is "All" and 1 to 12 are the months; k walks the short, medium
                // and long terms.
                for (int j = 0; j < 13; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        // Value index 0 decides whether a row exists. A negative value means this
                        // month and term combination has no data, and nothing is written for it.
                        r = pullUnitHydroValues(i, j, k, 0);
                        if (r >= 0)
                        {
                            dmax = pullUnitHydroValues(i, j, k, 3); drecov = pullUnitHydroValues(i, j, k, 4); dinit = pullUnitHydroValues(i, j, k, 5);
                            // The data row repeats the group ID, then the month name, the term
                            // name and value 0, followed by value indexes 1 and 2 in columns 4 and
                            // 5.
                            TokensTable[t][count, 0] = uID; TokensTable[t][count, 1] = months[j]; TokensTable[t][count, 2] = terms[k]; TokensTable[t][count, 3] = r.ToString(CultureInfo.InvariantCulture);
                            TokensTable[t][count, 4] = pullUnitHydroValues(i, j, k, 1).ToString(CultureInfo.InvariantCulture); TokensTable[t][count, 5] = pullUnitHydroValues(i, j, k, 2).ToString(CultureInfo.InvariantCulture);
                            // Value indexes 3, 4 and 5 are written as "0" when they equal -1, and
                            // as their number otherwise.
                            TokensTable[t][count, 6] = dmax == -1 ? "0" : dmax.ToString(CultureInfo.InvariantCulture);
                            TokensTable[t][count, 7] = drecov == -1 ? "0" : drecov.ToString(CultureInfo.InvariantCulture); TokensTable[t][count, 8] = dinit == -1 ? "0" : dinit.ToString(CultureInfo.InvariantCulture);
                            count++;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Works in two passes. The first pass pulls every pattern with its values and adds up the
        /// rows its type needs. The second pass lays the values out six to a row: 12 monthly values
        /// take 2 rows, 7 daily values take 1 row, and 24 hourly or weekend values take 4 rows.
        /// </summary>
        private void pullPattern()
        {
            int p = NumPattern();
            int t = get_ktokens("[PATTERNS]");
            Pattern pa = new Pattern();
            // The type is preset before the first pull, and the same struct is then reused for
            // every pattern.
            pa.type = (int)patternTypes.MONTHLY;
            double[] x;
            int pN = 0, rows = 0;
            List<Pattern> patterns = new List<Pattern>();
            List<string> pNames = new List<string>();
            List<double[]> pVals = new List<double[]>();
            string[] pTypes = { "MONTHLY", "DAILY", "HOURLY", "WEEKEND" };
            for (int i = 0; i < p; i++)
            {
                pull_Pattern(ref pa, i);
                // A new 24-slot array is created for each pattern because pVals keeps a reference
                // to it. Reusing one array would leave every stored entry pointing at the last
                // pattern's values.
                x = new double[24];
                switch (pa.type)
                {
                    case (int)patternTypes.MONTHLY: pN = 12; rows += 2; break;
                    case (int)patternTypes.DAILY: pN = 7; rows++; break;
                    case (int)patternTypes.HOURLY: pN = 24; rows += 4; break;
                    case (int)patternTypes.WEEKEND: pN = 24; rows += 4; break;
                }
                // Only the first pN slots are filled. The remaining slots of a 24-slot array stay
                // 0 and are never written out.
                for (int k = 0; k < pN; k++) { x[k] = pull_PatternVals(i, k); }
                patterns.Add(pa);
                pVals.Add(x);
                pNames.Add(Marshal.PtrToStringAnsi(pullPatternID(i)));
            }
            // rows now equals the total computed by the switch, and the second pass must write
            // exactly that many rows.
            TokensTable[t] = new string[rows, 3];
            TokensRow[t] = rows; TokensCol[t] = 3; TokensTableDesc[t] = new string[rows][];
            double[][] pValues = pVals.ToArray();
            string[] pStr = pNames.ToArray();
            int j1 = 0;
            int j = 0;
            string pTable = "";
            foreach (Pattern pat in patterns)
            {
                pTable = "";
                // pStr and pValues are indexed by j, the pattern's position in the list. They line
                // up with patterns because all three lists were appended together in the first
                // pass.
                TokensTable[t][j1, 0] = pStr[j];
                // The type name is taken from pTypes by the numeric type value. It is written only
                // on a pattern's first row, and the continuation rows get "".
                TokensTable[t][j1, 1] = pTypes[pat.type];
                // The first row always holds values 0 to 5. A daily pattern adds its seventh value
                // here, so its 7 values fit in one row.
                for (int j2 = 0; j2 < 6; j2++) { pTable += "   " + pValues[j][j2].ToString(CultureInfo.InvariantCulture); }
                if (pat.type == (int)patternTypes.DAILY) pTable += "   " + pValues[j][6].ToString(CultureInfo.InvariantCulture); //seventh value for the daily pattern!
                TokensTable[t][j1, 2] = pTable.Trim(); j1++;

                if (pat.type != (int)patternTypes.DAILY)
                {
                    pN = pat.type == (int)patternTypes.MONTHLY ? 12 : 24;
                    pTable = "";
                    // Continuation rows start at value 6 and are flushed each time six more values
                    // have been added. For monthly, j2 runs from 6 to 11 and flushes at 11, giving
                    // one extra row for 2 in all. For 24 values, flushes at 11, 17 and 23 give
                    // three extra rows for 4 in all. This matches the first-pass count.
                    for (int j2 = 6; j2 < pN; j2++)
                    {
                        pTable += "   " + pValues[j][j2].ToString(CultureInfo.InvariantCulture);
                        if ((j2 + 1) % 6 == 0)
                        {
                            TokensTable[t][j1, 0] = pStr[j]; TokensTable[t][j1, 1] = "";
                            TokensTable[t][j1, 2] = pTable.Trim(); j1++;
                            pTable = "";
                        }
                    }
                }
                j++;
            }
            patterns = null; pVals = null; pNames = null;
        }
        /// <summary>
        /// Every snowpack produces exactly four rows, PLOWABLE, IMPERVIOUS, PERVIOUS and REMOVAL,
        /// so the table is sized i * 4 and j runs continuously across all snowpacks.
        /// </summary>
        private void pullSnowpacks()
        {
            int i = NumSnowpacks();
            int t = get_ktokens("[SNOWPACKS]");
            TokensTable[t] = new string[i * 4, 3]; TokensRow[t] = i * 4; TokensCol[t] = 3; TokensTableDesc[t] = new string[i * 4][];
            Snowpack sp = new Snowpack();
            string spName = "";
            int j = 0;
            for (int l = 0; l < i; l++)
            {
                // subcatch is reset to -1 before each pull because it feeds the ID at the end of
                // the REMOVAL row, and a stale index from the previous snowpack would otherwise
                // show there.
                sp.subcatch = -1;
                pull_Snowpack(ref sp, l);
                spName = Marshal.PtrToStringAnsi(pullSnowpackID(l));
                TokensTable[t][j, 0] = spName; TokensTable[t][j, 1] = "PLOWABLE";
                // The three surface rows share the same six leading fields. The plowable row ends
                // with snn, while the impervious and pervious rows end with their own si field.
                TokensTable[t][j, 2] = sp.Plowdhmin.ToString(CultureInfo.InvariantCulture) + "      " + sp.Plowdhmax.ToString(CultureInfo.InvariantCulture) + "      " + sp.Plowtbase.ToString(CultureInfo.InvariantCulture) + "       " +
                    sp.Plowfwfrac.ToString(CultureInfo.InvariantCulture) + "       " + sp.Plowwsnow.ToString(CultureInfo.InvariantCulture) + "       " + sp.Plowfwnow.ToString(CultureInfo.InvariantCulture) + "       " + sp.snn.ToString(CultureInfo.InvariantCulture); ++j;
                TokensTable[t][j, 0] = spName; TokensTable[t][j, 1] = "IMPERVIOUS";
                TokensTable[t][j, 2] = sp.Impvdhmin.ToString(CultureInfo.InvariantCulture) + "      " + sp.Impvdhmax.ToString(CultureInfo.InvariantCulture) + "      " + sp.Impvtbase.ToString(CultureInfo.InvariantCulture) + "       " +
                    sp.Impvfwfrac.ToString(CultureInfo.InvariantCulture) + "       " + sp.Impvwsnow.ToString(CultureInfo.InvariantCulture) + "       " + sp.Impvfwnow.ToString(CultureInfo.InvariantCulture) + "       " + sp.Impvsi.ToString(CultureInfo.InvariantCulture); ++j;
                TokensTable[t][j, 0] = spName; TokensTable[t][j, 1] = "PERVIOUS";
                TokensTable[t][j, 2] = sp.Pervdhmin.ToString(CultureInfo.InvariantCulture) + "      " + sp.Pervdhmax.ToString(CultureInfo.InvariantCulture) + "      " + sp.Pervtbase.ToString(CultureInfo.InvariantCulture) + "       " +
                    sp.Pervfwfrac.ToString(CultureInfo.InvariantCulture) + "       " + sp.Pervwsnow.ToString(CultureInfo.InvariantCulture) + "       " + sp.Pervfwnow.ToString(CultureInfo.InvariantCulture) + "       " + sp.Pervsi.ToString(CultureInfo.InvariantCulture); ++j;
                TokensTable[t][j, 0] = spName; TokensTable[t][j, 1] = "REMOVAL";
                // The REMOVAL row holds weplow, the five sfrac values and, last, the subcatchment
                // ID looked up from sp.subcatch.
                TokensTable[t][j, 2] = sp.weplow.ToString(CultureInfo.InvariantCulture) + "        " + sp.sfrac0.ToString(CultureInfo.InvariantCulture) + "        " + sp.sfrac1.ToString(CultureInfo.InvariantCulture) + "        " + sp.sfrac2.ToString(CultureInfo.InvariantCulture) + "        " + sp.sfrac3.ToString(CultureInfo.InvariantCulture) + "        " + sp.sfrac4.ToString(CultureInfo.InvariantCulture) + "        " +
                    Marshal.PtrToStringAnsi(pullSubID(sp.subcatch)); ++j;
            }
        }

        /// <summary>
        /// Works in two passes. The first pass pulls every control and counts its rows. The second
        /// pass writes a type row followed by layer rows chosen by type.
        /// </summary>
        private void pullLIDControl()
        {
            int i = NumLIDControl();
            int t = get_ktokens("[LID_CONTROLS]");
            // All fields are zeroed once, and the struct is reused for every pull.
            LID_Control lc = new LID_Control();
            lc.type = 0; lc.surfThickness = 0; lc.surfVoidFrac = 0; lc.surfRoughness = 0; lc.surfSurfSlope = 0; lc.surfSideSlope = 0; lc.soilThickness = 0; lc.soilPorosity = 0;
            lc.soilFieldCap = 0; lc.soilWiltPoint = 0; lc.soilKSat = 0; lc.soilKSlope = 0; lc.soilSuction = 0; lc.storageThickness = 0; lc.storageVoidFrac = 0; lc.storageKSat = 0;
            lc.storageClogFactor = 0; lc.pavementThickness = 0; lc.pavementVoidFrac = 0; lc.pavementImpervFrac = 0; lc.pavementKSat = 0; lc.pavementClogFactor = 0; lc.drainCoeff = 0;
            lc.drainExpon = 0; lc.drainOffset = 0; lc.drainDelay = 0; lc.drainMatThickness = 0; lc.drainMatVoidFrac = 0; lc.drainMatRoughness = 0;

            List<LID_Control> controls = new List<LID_Control>();
            List<string> cNames = new List<string>();
            // cTypes is indexed by the type value 0 to 7, which must stay in the same order as the
            // layer conditions below.
            string[] cTypes = { "BC", "RG", "GR", "IT", "PP", "RB", "VS", "RD" }; int rows = 0;
            for (int k = 0; k < i; k++)
            {
                pull_LIDControl(ref lc, k);
                switch (lc.type)
                {
                    // These counts must match the layer conditions in the writing loop: one type
                    // row plus each layer whose condition holds. For type 0 that is SURFACE, SOIL,
                    // STORAGE and DRAIN, so 1+4=5. For type 4 it is SURFACE, SOIL, STORAGE,
                    // PAVEMENT and DRAIN, so 1+5=6. For type 6 it is SURFACE only, so 1+1=2.
                    case 0: rows += 5; break;
                    case 1: rows += 4; break;
                    case 2: rows += 4; break;
                    case 3: rows += 4; break;
                    case 4: rows += 6; break;
                    case 5: rows += 3; break;
                    case 6: rows += 2; break;
                    case 7: rows += 3; break;
                }
                controls.Add(lc);
                cNames.Add(Marshal.PtrToStringAnsi(pullLIDCID(k)));
            }
            TokensTable[t] = new string[rows, 3];
            TokensRow[t] = rows; TokensCol[t] = 3; TokensTableDesc[t] = new string[rows][];
            string[] cStr = cNames.ToArray();
            int j1 = 0, j = 0;
            string name;
            foreach (LID_Control con in controls)
            {
                name = cStr[j++];
                // The first row of each control carries only its type code, and its value cell is
                // "".
                TokensTable[t][j1, 0] = name; TokensTable[t][j1, 1] = cTypes[con.type]; TokensTable[t][j1, 2] = ""; j1++;
                // Every type except 5 gets a SURFACE row. This is why type 5 counts 3 rows: the
                // type row plus STORAGE and DRAIN.
                if (con.type != 5)
                {
                    TokensTable[t][j1, 0] = name; TokensTable[t][j1, 1] = "SURFACE";
                    TokensTable[t][j1, 2] = con.surfThickness.ToString(CultureInfo.InvariantCulture) + "        " + con.surfVoidFrac.ToString(CultureInfo.InvariantCulture) + "        " + con.surfRoughness.ToString(CultureInfo.InvariantCulture) + "        " + con.surfSurfSlope.ToString(CultureInfo.InvariantCulture) + "        " + con.surfSideSlope.ToString(CultureInfo.InvariantCulture); j1++;
                }
                // SOIL is written for types 0, 1, 2 and 4.
                if ((con.type >= 0 && con.type <= 2) || con.type == 4)
                {
                    TokensTable[t][j1, 0] = name; TokensTable[t][j1, 1] = "SOIL";
                    TokensTable[t][j1, 2] = con.soilThickness.ToString(CultureInfo.InvariantCulture) + "        " + con.soilPorosity.ToString(CultureInfo.InvariantCulture) + "        " + con.soilFieldCap.ToString(CultureInfo.InvariantCulture) + "        " + con.soilWiltPoint.ToString(CultureInfo.InvariantCulture) + "        " +
                        con.soilKSat.ToString(CultureInfo.InvariantCulture) + "        " + con.soilKSlope.ToString(CultureInfo.InvariantCulture) + "        " + con.soilSuction.ToString(CultureInfo.InvariantCulture); j1++;
                }
                // STORAGE is written for types 0, 1, 3, 4 and 5.
                if (con.type == 0 || con.type == 1 || (con.type >= 3 && con.type <= 5))
                {
                    TokensTable[t][j1, 0] = name; TokensTable[t][j1, 1] = "STORAGE";
                    TokensTable[t][j1, 2] = con.storageThickness.ToString(CultureInfo.InvariantCulture) + "        " + con.storageVoidFrac.ToString(CultureInfo.InvariantCulture) + "        " + con.storageKSat.ToString(CultureInfo.InvariantCulture) + "        " + con.storageClogFactor.ToString(CultureInfo.InvariantCulture); j1++;
                }
                if (con.type == 4)
                {
                    TokensTable[t][j1, 0] = name; TokensTable[t][j1, 1] = "PAVEMENT";
                    TokensTable[t][j1, 2] = con.pavementThickness.ToString(CultureInfo.InvariantCulture) + "        " + con.pavementVoidFrac.ToString(CultureInfo.InvariantCulture) + "        " + con.pavementImpervFrac.ToString(CultureInfo.InvariantCulture) + "        " +
                        con.pavementKSat.ToString(CultureInfo.InvariantCulture) + "        " + con.pavementClogFactor.ToString(CultureInfo.InvariantCulture); j1++;
                }
                // DRAIN is written for types 0, 3, 4, 5 and 7. DRAINMAT, just below, is written
                // only for type 2, which therefore gets SURFACE, SOIL and DRAINMAT for 1+3=4 rows.
                if (con.type == 0 || (con.type >= 3 && con.type <= 5) || con.type == 7)
                {
                    TokensTable[t][j1, 0] = name; TokensTable[t][j1, 1] = "DRAIN";
                    TokensTable[t][j1, 2] = con.drainCoeff.ToString(CultureInfo.InvariantCulture) + "        " + con.drainExpon.ToString(CultureInfo.InvariantCulture) + "        " + con.drainOffset.ToString(CultureInfo.InvariantCulture) + "        " + con.drainDelay.ToString(CultureInfo.InvariantCulture); j1++;
                }
                if (con.type == 2)
                {
                    TokensTable[t][j1, 0] = name; TokensTable[t][j1, 1] = "DRAINMAT";
                    TokensTable[t][j1, 2] = con.drainMatThickness.ToString(CultureInfo.InvariantCulture) + "        " + con.drainMatVoidFrac.ToString(CultureInfo.InvariantCulture) + "        " + con.drainMatRoughness.ToString(CultureInfo.InvariantCulture); j1++;
                }
            }
            controls = null;
        }
        /// <summary>
        /// Writes one eleven-column row per LID usage entry, mixing IDs looked up from indices with
        /// numbers written in the invariant culture.
        /// </summary>
        private void pullLIDUsage()
        {
            int l = NumLIDUsage();
            int t = get_ktokens("[LID_USAGE]");
            // The index fields are preset only once, before the loop, and every pull overwrites
            // the reused struct.
            LID_Usage lu = new LID_Usage(); lu.subcatch = -1; lu.LIDC = -1; lu.drainToSub = -1; lu.drainToNode = -1;
            TokensTable[t] = new string[l, 11]; TokensRow[t] = l; TokensCol[t] = 11; TokensTableDesc[t] = new string[l][];
            for (int i = 0; i < l; i++)
            {
                pull_LIDUsage(ref lu, i);
                TokensTable[t][i, 0] = Marshal.PtrToStringAnsi(pullSubID(lu.subcatch));
                TokensTable[t][i, 1] = Marshal.PtrToStringAnsi(pullLIDCID(lu.LIDC));
                // num is written with a plain ToString, unlike the fractional fields that use the
                // invariant culture.
                TokensTable[t][i, 2] = lu.num.ToString();
                TokensTable[t][i, 3] = lu.area.ToString(CultureInfo.InvariantCulture);
                TokensTable[t][i, 4] = lu.width.ToString(CultureInfo.InvariantCulture);
                TokensTable[t][i, 5] = lu.initSat.ToString(CultureInfo.InvariantCulture);
                TokensTable[t][i, 6] = lu.fromImp.ToString(CultureInfo.InvariantCulture);
                TokensTable[t][i, 7] = lu.toPerv.ToString(CultureInfo.InvariantCulture);
                // This column is looked up by the usage's own index i, not by a field of the
                // struct.
                TokensTable[t][i, 8] = Marshal.PtrToStringAnsi(pullLIDUFN(i));
                // The drain-to target is a subcatchment when one is set, otherwise a node,
                // otherwise the placeholder *.
                TokensTable[t][i, 9] = lu.drainToSub >= 0 ? Marshal.PtrToStringAnsi(pullSubID(lu.drainToSub)) :
                    (lu.drainToNode >= 0 ? Marshal.PtrToStringAnsi(pullNodeID(lu.drainToNode)) : "*");
                // fromPerv is placed last, after the drain target, instead of next to fromImp.
                TokensTable[t][i, 10] = lu.fromPerv.ToString(CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Builds the [REPORT] section from nine options, using findReport(j) for each one. A
        /// result of -2 means the option is absent. The first loop counts the options that are
        /// present so the table has exactly that many rows, and the second loop writes them in
        /// rTypes order.
        /// </summary>
        void pullReport()
        {
            int t = get_ktokens("[REPORT]");
            string[] rTypes = { "INPUT", "CONTINUITY", "FLOWSTATS", "CONTROLS", "SUBCATCHMENTS", "NODES", "LINKS",  "NODESTATS","AVERAGES" };
            int rep = 0;
            int[] r = new int[9];
            string val;
            for (int j = 0; j < 9; j++)
            {
                r[j] = findReport(j);
                if (r[j] != -2) ++rep;
            }
            TokensTable[t] = new string[rep, 2];
            TokensRow[t] = rep; TokensCol[t] = 2; TokensTableDesc[t] = new string[rep][];
            rep = 0;
            for (int i = 0; i < 9; i++)
            {
                if (r[i] != -2)
                {
                    TokensTable[t][rep, 0] = rTypes[i];
                    switch (i)
                    {
                        // For these flag options, 0 is written as YES and any other present value
                        // as NO.
                        case 0: case 1: case 2: case 3: case 7: case 8:
                            TokensTable[t][rep, 1] = r[i] == 0 ? "YES" : "NO";
                            break;
                        // For SUBCATCHMENTS, NODES and LINKS, 0 means ALL and -1 means NONE. A
                        // positive n means n IDs fetched with pullReportObjectID(j, i - 4), so the
                        // object kind is 0, 1 or 2. For example, with NODES = 3 the cell becomes
                        // three IDs joined by spaces. Any other negative value writes nothing to
                        // the cell.
                        case 4: case 5: case 6:
                            if (r[i] == 0) TokensTable[t][rep, 1] = "ALL";
                            else if (r[i] == -1) TokensTable[t][rep, 1] = "NONE";
                            else if (r[i] > 0)
                            {
                                val = "";
                                for (int j = 0; j < r[i]; j++)
                                {
                                    val += " " + Marshal.PtrToStringAnsi(pullReportObjectID(j, i - 4));
                                }
                                TokensTable[t][rep, 1] = val.Trim();
                            }
                            break;
                    }
                    rep++;
                }
            }
        }
        /// <summary>
        /// Builds [FILES] from six file modes, where -1 means no entry for that file. The table is
        /// allocated only when at least one mode is set. When none is set, this method leaves
        /// TokensTable[t] and the size arrays unchanged.
        /// </summary>
        void pullFiles()
        {
            int t = get_ktokens("[FILES]");
            int rep = 0;
            int f = 0;
            FileData fd = new FileData();
            // The mode value indexes useModes directly, so a set mode must be 0 to 3.
            string[] useModes = {"NO", "SCRATCH", "USE", "SAVE" };
            fd.modeRF = -1; fd.modeHS = -1; fd.modeRO = -1; fd.modeRD = -1; fd.modeIF = -1; fd.modeOF = -1;
            pull_Files(ref fd);

            if (fd.modeRF != -1) ++rep; if (fd.modeHS != -1) ++rep; if (fd.modeRO != -1) ++rep;
            if (fd.modeRD != -1) ++rep; if (fd.modeIF != -1) ++rep; if (fd.modeOF != -1) ++rep;

            if (rep > 0)
            {
                TokensTable[t] = new string[rep, 3];
                TokensRow[t] = rep; TokensCol[t] = 3; TokensTableDesc[t] = new string[rep][];
                StringBuilder name;
                // Rows are written in the order RAINFALL, RUNOFF, HOTSTART, RDII, INFLOWS,
                // OUTFLOWS. Here f is the row counter, and the first argument to exportFileNames
                // picks the file 0 to 5 in that same order.
                if (fd.modeRF != -1)
                {
                    // A new 260-character buffer is handed to exportFileNames to fill, and the
                    // result is wrapped in quotes.
                    name = new StringBuilder(260);
                    TokensTable[t][f, 0] = useModes[fd.modeRF]; TokensTable[t][f, 1] = "RAINFALL";
                    exportFileNames(0, name); TokensTable[t][f, 2] = "\"" + name.ToString() + "\""; f++;
                }
                if (fd.modeRO != -1)
                {
                    name = new StringBuilder(260);
                    TokensTable[t][f, 0] = useModes[fd.modeRO]; TokensTable[t][f, 1] = "RUNOFF";
                    exportFileNames(1, name); TokensTable[t][f, 2] = "\"" + name.ToString() + "\""; f++;
                }
                if (fd.modeHS != -1)
                {
                    name = new StringBuilder(260);
                    TokensTable[t][f, 0] = useModes[fd.modeHS]; TokensTable[t][f, 1] = "HOTSTART";
                    exportFileNames(2, name); TokensTable[t][f, 2] = "\"" + name.ToString() + "\""; f++;
                }
                if (fd.modeRD != -1)
                {
                    name = new StringBuilder(260);
                    TokensTable[t][f, 0] = useModes[fd.modeRD]; TokensTable[t][f, 1] = "RDII";
                    exportFileNames(3, name); TokensTable[t][f, 2] = "\"" + name.ToString() + "\""; f++;
                }
                if (fd.modeIF != -1)
                {
                    name = new StringBuilder(260);
                    TokensTable[t][f, 0] = useModes[fd.modeIF]; TokensTable[t][f, 1] = "INFLOWS";
                    exportFileNames(4, name); TokensTable[t][f, 2] = "\"" + name.ToString() + "\""; f++;
                }
                if (fd.modeOF != -1)
                {
                    name = new StringBuilder(260);
                    TokensTable[t][f, 0] = useModes[fd.modeOF]; TokensTable[t][f, 1] = "OUTFLOWS";
                    exportFileNames(5, name); TokensTable[t][f, 2] = "\"" + name.ToString() + "\""; f++;
                }
            }
        }
        /// <summary>
        /// Each event becomes two cells: its start date and time, then its end date and time. The
        /// start comes from pull_Event selectors 0 and 1 and the end from selectors 2 and 3.
        /// </summary>
        void pullEvents()
        {
            int ev = NumEvent();
            int t = get_ktokens("[EVENTS]");
            TokensTable[t] = new string[ev, 2]; TokensRow[t] = ev; TokensCol[t] = 2; TokensTableDesc[t] = new string[ev][];
            StringBuilder date;
            string eventDate, eventTime;
            for (int i = 0; i < ev; i++)
            {
                // A new 20-character buffer is used for each pull, with its capacity passed as the
                // size argument.
                date = new StringBuilder(20);
                pull_Event(date, 20, i, 0);
                eventDate = date.ToString();
                date = new StringBuilder(20);
                pull_Event(date, 20, i, 1);
                eventTime = date.ToString();
                // Only the first five characters of the time are kept, so the returned time must
                // have at least five characters or Substring throws.
                eventTime = eventTime.Substring(0, 5);
                TokensTable[t][i, 0] = eventDate + "  " + eventTime;
                date = new StringBuilder(20);
                pull_Event(date, 20, i, 2);
                eventDate = date.ToString();
                date = new StringBuilder(20);
                pull_Event(date, 20, i, 3);
                eventTime = date.ToString();
                eventTime = eventTime.Substring(0, 5);
                TokensTable[t][i, 1] = eventDate + "  " + eventTime;
            }
        }
        /// <summary>
        /// Writes [BACKDROP] only when some dimension is nonzero and the file name is non-empty.
        /// Otherwise get_ktokens is not called and the section's slot is left untouched.
        /// </summary>
        void pullBackdrop()
        {
            Backdrop bdrop = new Backdrop();
            // The dimensions are preset to zero, so if the pull leaves them unchanged the file
            // name is never looked up and no section is written.
            bdrop.dim1 = 0.0; bdrop.dim2 = 0.0; bdrop.dim3 = 0.0; bdrop.dim4 = 0.0;
            pull_BackDrop(ref bdrop);
            string file = "";
            if ((bdrop.dim1 != 0.0 || bdrop.dim2 != 0.0 || bdrop.dim3 != 0.0) || (bdrop.dim4 != 0.0)) file = Marshal.PtrToStringAnsi(pullBackdropFile());
            if (!file.Equals(""))
            {
                int t = get_ktokens("[BACKDROP]");
                TokensTable[t] = new string[2, 2]; TokensRow[t] = 2; TokensCol[t] = 2; TokensTableDesc[t] = new string[2][];
                TokensTable[t][0, 0] = "FILE"; TokensTable[t][0, 1] = "\"" + file + "\"";
                // The DIMENSIONS cell holds the four values in order, separated by single spaces.
                TokensTable[t][1, 0] = "DIMENSIONS"; TokensTable[t][1, 1] = bdrop.dim1.ToString(CultureInfo.InvariantCulture) + " " + bdrop.dim2.ToString(CultureInfo.InvariantCulture) + " " + bdrop.dim3.ToString(CultureInfo.InvariantCulture) + " " + bdrop.dim4.ToString(CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Writes one row per label: x, y, and a third cell with the quoted text, the anchor node
        /// ID, the quoted font name and three font values.
        /// </summary>
        void pullLabels()
        {
            int L = NumLabel();
            int t = get_ktokens("[LABELS]");
            TokensTable[t] = new string[L, 3]; TokensRow[t] = L; TokensCol[t] = 3; TokensTableDesc[t] = new string[L][];

            Labels lab = new Labels(); string label; string fontName;
            for (int i = 0; i < L; i++)
            {
                // The reused struct is reset before every label, so values from the previous label
                // cannot carry over.
                lab.x = 0.0; lab.y = 0.0; lab.AnchorNode = -1; lab.FontVal1 = 0.0; lab.FontVal2 = 0.0; lab.FontVal3 = 0.0;
                // The label text and font name are read by label index with selectors 0 and 1
                // before the struct is pulled. They do not depend on the struct.
                label = Marshal.PtrToStringAnsi(pullLabelVals(i, 0));
                fontName = Marshal.PtrToStringAnsi(pullLabelVals(i, 1));
                pull_Label(ref lab, i);
                TokensTable[t][i, 0] = lab.x.ToString(CultureInfo.InvariantCulture);
                TokensTable[t][i, 1] = lab.y.ToString(CultureInfo.InvariantCulture);
                TokensTable[t][i, 2] = "\"" + label + "\" " + Marshal.PtrToStringAnsi(pullNodeID(lab.AnchorNode)) + " \"" +
                    fontName + "\" " + lab.FontVal1.ToString(CultureInfo.InvariantCulture) + " " + lab.FontVal2.ToString(CultureInfo.InvariantCulture) + " " +
                    lab.FontVal3.ToString(CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Writes one row per symbol: the gage ID looked up from sym.Raingage, then x and y. The
        /// struct fields are reset before each pull.
        /// </summary>
        void pullSymbols()
        {
            int S = NumSymbols();
            int t = get_ktokens("[SYMBOLS]");
            TokensTable[t] = new string[S, 3]; TokensRow[t] = S; TokensCol[t] = 3; TokensTableDesc[t] = new string[S][];

            Symbol sym = new Symbol();
            for (int i = 0; i < S; i++)
            {
                sym.Raingage = -1; sym.x = 0.0; sym.y = 0.0;
                pull_Symbol(ref sym, i);
                TokensTable[t][i, 0] = Marshal.PtrToStringAnsi(pullGageStr(sym.Raingage, 0));
                TokensTable[t][i, 1] = sym.x.ToString(CultureInfo.InvariantCulture);
                TokensTable[t][i, 2] = sym.y.ToString(CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Writes one row per profile: its ID, then its link IDs joined by single spaces. nLinks is
        /// reset before each pull so that a profile whose pull leaves it unset writes no links.
        /// </summary>
        void pullProfiles()
        {
            int P = NumProfiles();
            int t = get_ktokens("[PROFILES]");
            TokensTable[t] = new string[P, 2]; TokensRow[t] = P; TokensCol[t] = 2; TokensTableDesc[t] = new string[P][];
            Profile pro = new Profile();
            string name, link;
            for (int i = 0; i < P; i++)
            {
                pro.nLinks = 0;
                pull_Profile(ref pro, i);
                name = Marshal.PtrToStringAnsi(pullProfileID(i));
                link = "";
                TokensTable[t][i, 0] = name;
                for (int j = 0; j < pro.nLinks; j++)
                {
                    // The switch handles only j from 0 to 4, so at most five links go into the
                    // row. The first link has no leading space, and later ones do. For example,
                    // nLinks = 3 gives "L1 L2 L3".
                    switch (j)
                    {
                        case 0:
                            link += Marshal.PtrToStringAnsi(pullProfileLinks(i, j)); break;
                        case 1: case 2: case 3: case 4:
                            link = link + " " + Marshal.PtrToStringAnsi(pullProfileLinks(i, j)); break;
                    }
                }
                TokensTable[t][i, 1] = link;
            }
        }
        /// <summary>
        /// Each control is a single string from pull_Control(i), written to column 0. The array has
        /// two columns, but TokensCol is set to 1 and column 1 is never filled.
        /// </summary>
        void pullControls()
        {
            int C = NumControls();
            int t = get_ktokens("[CONTROLS]");
            TokensTable[t] = new string[C, 2]; TokensRow[t] = C; TokensCol[t] = 1; TokensTableDesc[t] = new string[C][];
            for (int i = 0; i < C; i++)
                TokensTable[t][i, 0] = Marshal.PtrToStringAnsi(pull_Control(i));
        }
    }
}
