/*
 * Rebuilds and edits the per-section tables of an input model, where each section index k (found
 * with get_ktokens from a header such as "[OPTIONS]") selects four parallel entries: the string
 * grid TokensTable[k], its row and column counts TokensRow[k] and TokensCol[k], and the per-row
 * description arrays TokensTableDesc[k]. EmptyRow, AddRows and DeleteRows grow, reset or compact
 * one section's grid. The pull methods read values through external routines, many returning
 * pointers that Marshal reads as ANSI strings. Each pull method then replaces its section's grid
 * with freshly formatted text rows. Struct-based readers first fill their struct (pull_Evap,
 * pull_Temp, pull_Options, pull_Raingage) and then format its fields. pullAdjust also appends the
 * rows already held in subAdjust, so that list must be filled before it runs.
 */
using System;
using System.Runtime.InteropServices;
using GalreBex;

namespace EvnoMex
{
    public partial class SWMM5INP
    {
        /// <summary>
        /// Resets row kr of section ktokens by copying each column's default from
        /// TokensDefaultValues[ktokens]. The column count comes from TokensCol, so the defaults row
        /// needs at least that many entries. The row's description entry is not touched.
        /// </summary>
        public void EmptyRow(int ktokens, int kr)
        {
            for (int j = 0; j < this.TokensCol[ktokens]; j++)
                this.TokensTable[ktokens][kr, j] = this.TokensDefaultValues[ktokens][j];
                
        }
        
        /// <summary>
        /// Grows section ktokens by nr rows by allocating new grid and description arrays and
        /// copying the old contents cell by cell. New rows get column defaults through EmptyRow,
        /// and their description entries stay null. TokensRow is only read here. Example: 3 rows
        /// and nr = 2 give a 5-row grid whose rows 3 and 4 hold defaults.
        /// </summary>
        public void AddRows(int ktokens, int nr)
        {
            int new_r = this.TokensRow[ktokens] + nr;
            string[,] tableData = this.TokensTable[ktokens];
            this.TokensTable[ktokens] = new string[new_r, this.TokensCol[ktokens]];
            string[][] tableDescData = this.TokensTableDesc[ktokens];
            this.TokensTableDesc[ktokens] = new string[new_r][];

            for (int i = 0; i < this.TokensRow[ktokens]; i++)
            {
                for (int j = 0; j < this.TokensCol[ktokens]; j++)
                    this.TokensTable[ktokens][i, j] = tableData[i, j];
                // The description array may be null for the whole section or for a single row; in
                // either case the copied row stays null.
                if (tableDescData != null && tableDescData[i] != null)
                {
                    int n = tableDescData[i].Length;
                    this.TokensTableDesc[ktokens][i] = new string[n];
                    for (int j = 0; j < n; j++)
                        this.TokensTableDesc[ktokens][i][j] = tableDescData[i][j];
                }
            }

            // Starts at the old row count, so only the added rows are reset and copied data is
            // kept.
            for (int i = this.TokensRow[ktokens]; i < new_r; i++)
                EmptyRow(ktokens, i);
        }

        /// <summary>
        /// Keeps only the rows whose flag is true, compacting them in their original order into new
        /// arrays. okMarkedToKeep is indexed for every current row, so it needs at least TokensRow
        /// entries. Example: flags {true, false, true} make old rows 0 and 2 the new rows 0 and 1.
        /// </summary>
        public void DeleteRows(int ktokens, bool[] okMarkedToKeep)
        {
            // The sum of the keep flags becomes the new row count and the size of both new arrays.
            int new_r = Math1D.Sum(okMarkedToKeep);
            string[,] new_data = null;
            string[][] new_data2 = null;
            // When no row is kept, the grid and description arrays are set to null and the row
            // count to 0, not to empty arrays.
            if (new_r > 0)
            {
                new_data = new string[new_r,this.TokensCol[ktokens]];
                new_data2 = new string[new_r][];
                // k is the next free row in the new arrays and advances only for kept rows.
                int k = 0;
                for (int i = 0; i < this.TokensRow[ktokens]; i++)
                {
                    if (okMarkedToKeep[i])
                    {
                        for (int j = 0; j < this.TokensCol[ktokens]; j++)
                            new_data[k, j] = this.TokensTable[ktokens][i, j];
                        // Description rows are copied only where present; the others stay null in
                        // the new array.
                        if (this.TokensTableDesc[ktokens][i] != null)
                        {
                            int n = this.TokensTableDesc[ktokens][i].Length;
                            new_data2[k] = new string[n];
                            for (int j = 0; j < n; j++)
                                new_data2[k][j] = this.TokensTableDesc[ktokens][i][j];
                        }
                        k++;
                    }
                }
            }
            // The count, grid and descriptions are replaced together, so the three stay consistent
            // for later calls.
            this.TokensRow[ktokens] = new_r;
            this.TokensTable[ktokens] = new_data;
            this.TokensTableDesc[ktokens] = new_data2;
        }


        /// <summary>
        /// Measures field widths in a space-separated line, counting each run of trailing spaces
        /// into the field before it. A new field begins at each non-space character that follows a
        /// space. Example: "ab  cd" gives {4, 2, 0, ...}, and " a" gives {1, 1}, because a leading
        /// space forms a field of its own. The result always has 20 slots, and an empty string
        /// leaves all of them 0.
        /// </summary>
        private static int[] GetColWidth(string s)
        {
            int[] wid=new int[20];
            int j=0;
            // The first character is counted here because the loop starts at 1 so that it can look
            // back one character.
            if (s.Length>0)
                wid[0]++;
            for (int i = 1; i < s.Length; i++)
            {
                if (s.Substring(i - 1, 1).Equals(" ") && !s.Substring(i, 1).Equals(" "))
                {
                    j++;                    
                }
                wid[j]++;       
            }
            return wid;
        }


        /// <summary>
        /// Allocates an unmanaged block sized by Marshal.SizeOf and copies the structure into it.
        /// The caller owns the block and must release it with Marshal.FreeHGlobal. fDeleteOld is
        /// false because the new block holds nothing to free yet.
        /// </summary>
        private IntPtr MarshalToPointer(object data)
        {
            IntPtr hPtr = Marshal.AllocHGlobal(Marshal.SizeOf(data));
            Marshal.StructureToPtr(data, hPtr, false);
            return hPtr;
        }
        /// <summary>
        /// Rebuilds the [TITLE] section as a single column of up to three rows, taken from title
        /// text in which each field is followed by the marker "/!/".
        /// </summary>
        private void pullFileTitle()
        {
            int k = this.get_ktokens("[TITLE]");
            System.Text.StringBuilder buffer = new System.Text.StringBuilder(3084);
            pullTitle(buffer, 3075);
            string title = buffer.ToString();
            // The text must hold the marker after each of the three fields. If IndexOf returns -1
            // here or below, Substring(0, -1) throws ArgumentOutOfRangeException.
            string line1 = title.Substring(0, title.IndexOf("/!/"));            
            string line2 = title.Substring(title.IndexOf("/!/")+3);
            // line3 is cut from line2 before line2 is trimmed to its own field, so this order must
            // stay: swapping these lines would lose the third field.
            string line3 = line2.Substring(line2.IndexOf("/!/")+3);
            line2 = line2.Substring(0, line2.IndexOf("/!/"));
            line3 = line3.Substring(0, line3.IndexOf("/!/"));
            
            // Only non-empty fields count toward the row total, and rows are filled in fixed
            // order, so empty fields are first closed up: the non-empty ones take rows 0, 1, 2.
            if (line2.Equals("")) { line2 = line3; line3 = ""; }
            if (line1.Equals("")) { line1 = line2; line2 = line3; line3 = ""; }
            // Example: "A/!//!/C/!/" gives "A", "", "C", which are closed up to "A", "C", "", so n
            // = 2. "/!//!/C/!/" ends as "C" alone, with n = 1.
            int n = 0;
            if (!line1.Equals(""))
                n = n + 1;
            if (!line2.Equals(""))
                n = n + 1;
            if (!line3.Equals(""))
                n = n + 1;
            // The grid is replaced with an n-by-1 grid, which is empty when all three fields are
            // blank; the description array is left as it was.
            this.TokensTable[k] = new string[n,1];
            this.TokensRow[k] = n;
            this.TokensCol[k] = 1;

            // Row i takes the i-th non-empty field.
            for (int i = 0; i < n; i++)
            {
                switch (i)
                {
                    case 0:
                        this.TokensTable[k][i, 0] = line1;
                        break;
                    case 1:
                        this.TokensTable[k][i, 0] = line2;
                        break;
                    case 2:
                        this.TokensTable[k][i, 0] = line3;
                        break;
                }                
            }
        }
        
        /// <summary>
        /// Rebuilds [EVAPORATION] as keyword/value rows, one row for each evaporation setting that
        /// findEvap reports.
        /// </summary>
        private void pullEvaporation()
        {
            int k = this.get_ktokens("[EVAPORATION]");
            
            // findEvap(i) returns a row code for each of seven slots, with -1 for an absent slot.
            // Only the first n entries are read later, so the found codes are expected at the
            // front of taglist.
            int[] taglist = new int[7];
            int n = 0;
            for (int i = 0; i < 7; i++)
            {
                taglist[i] = findEvap(i);
                if (taglist[i] != -1)
                    n = n + 1;
            }
            // With no rows found, the section is left unchanged.
            if (n > 0)
            {
                // All twelve monthly values and pan coefficients are read even when no row uses
                // them.
                double[] monthly = new double[12];
                int[] panCoefficients = new int[12];
                for (int i = 0; i < 12; i++)
                {
                    monthly[i] = findEvapMonthly(i);
                    panCoefficients[i] = findEvapFile(i);
                }
                Evaporation evap = new Evaporation();
                pull_Evap(ref evap);
                this.TokensTable[k] = new string[n, 2];
                this.TokensRow[k] = n;
                this.TokensCol[k] = 2;
                // Descriptions are reset to n null rows so that they match the new grid.
                this.TokensTableDesc[k] = new string[this.TokensRow[k]][];

                string keyword = "";
                string value = "";
                for (int i = 0; i < n; i++)
                {
                    switch (taglist[i])
                    {
                        // CONSTANT writes only monthly[0], rounded to one decimal, so 2.46 becomes
                        // "2.5".
                        case 0:
                            keyword = "CONSTANT";
                            // CONSTANT and MONTHLY values use the invariant culture, so the decimal
                            // separator is a point.
                            value = monthly[0].ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case 1:
                            // MONTHLY writes the twelve values in default round-trip form,
                            // separated by spaces; Trim below removes the trailing one.
                            keyword = "MONTHLY";
                            for (int j = 0; j < 12; j++)
                            {
                                value = value + monthly[j].ToString(System.Globalization.CultureInfo.InvariantCulture) + " ";
                            }
                            break;
                        case 2:
                            keyword = "TIMESERIES";
                            // The value is the time series name for evap.tseries, read as an ANSI
                            // string.
                            value = Marshal.PtrToStringAnsi(pullTimeID(evap.tseries, 0));
                            break;
                        case 3:
                            keyword = "TEMPERATURE";
                            value = "";
                            break;
                        case 4:
                            // FILE writes the twelve integers from findEvapFile, separated by
                            // spaces.
                            keyword = "FILE";
                            for (int j = 0; j < 12; j++)
                            {
                                value = value +  panCoefficients[j].ToString() +" ";
                            }
                            break;
                        case 5:
                            keyword = "RECOVERY";
                            value = Marshal.PtrToStringAnsi(pullPatternID(evap.recoverypat));
                            break;
                        case 6:
                            keyword = "DRY_ONLY";
                            // A dryonly of 0 gives "NO", and any other value gives "YES".
                            value = evap.dryonly==0?"NO":"YES";
                            break;
                    }
                    // Trim removes the separator left after the last appended value.
                    this.TokensTable[k][i, 0] = keyword.Trim();
                    this.TokensTable[k][i, 1] = value.Trim();
                    // keyword and value are reset after each row because the MONTHLY and FILE
                    // cases append to value.
                    keyword = "";
                    value = "";
                }
            }
        }

        /// <summary>
        /// Rebuilds [TEMPERATURE] as keyword/value rows, one for each temperature setting that
        /// findTemp reports, using the same slot, count and first-n pattern as the evaporation
        /// section.
        /// </summary>
        private void pullTemperature()
        {
            int k = this.get_ktokens("[TEMPERATURE]");
            
            int[] taglist = new int[6];
            int n = 0;
            for (int i = 0; i < 6; i++)
            {
                taglist[i] = findTemp(i);
                if (taglist[i] != -1)
                    n = n + 1;
            }
            if (n > 0)
            {
                Temperature temp = new Temperature();
                pull_Temp(ref temp);
                // With no rows found, this code is skipped and the section keeps its old contents.
                this.TokensTable[k] = new string[n, 2];
                this.TokensRow[k] = n;
                this.TokensCol[k] = 2;
                this.TokensTableDesc[k] = new string[this.TokensRow[k]][];

                // Wind speeds and areal depletion values are read before formatting, whether or
                // not their rows appear.
                double[] windSpeeds = new double[12];
                double[,] adc = new double[2,10];

                for (int i = 0; i < 12; i++)
                    windSpeeds[i] = pull_TempAws(i);
                // adc row 0 holds the ten impervious areal depletion values and row 1 the ten
                // pervious ones, matching the two ADC rows below.
                for (int i=0;i<2;i++)
                {
                    for (int j=0;j<10;j++)   
                        adc[i,j]=pull_TempAdc(i, j);
                }

                string keyword = "";
                string value = "";
                for (int i = 0; i < n; i++)
                {
                    switch (taglist[i])
                    {
                        case 0:
                            keyword = "TIMESERIES";
                            value = Marshal.PtrToStringAnsi(pullTimeID(temp.tseries, 0));
                            break;
                        case 1:
                            keyword = "FILE";
                            // The file name is read only when tfile is 1; otherwise the FILE row
                            // has an empty value.
                            value = temp.tfile==1?Marshal.PtrToStringAnsi(pullTempFn()):"";
                            break;
                        case 2:
                            // A windtype of 0 writes a WINDSPEED MONTHLY row with twelve
                            // one-decimal values. Any other windtype writes WINDSPEED FILE with an
                            // empty value.
                            if (temp.windtype == 0)
                            {
                                keyword = "WINDSPEED MONTHLY";
                                for (int j = 0; j < 12; j++)
                                {
                                    value = value + windSpeeds[j].ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + " ";
                                }
                            }
                            else { keyword = "WINDSPEED FILE"; value = ""; }
                            break;
                        case 3:
                            keyword = "SNOWMELT";
                            // SNOWMELT packs six numbers in fixed order: the first three in
                            // default invariant form, and elev, anglat and dtlong with one
                            // decimal.
                            value = temp.snotmp.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + temp.tipm.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + temp.rnm.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + temp.elev.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + " " +
                                temp.anglat.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + " " + temp.dtlong.ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case 4:
                            keyword = "ADC IMPERVIOUS";
                            // The ADC rows write ten one-decimal values from adc row 0
                            // (impervious) or row 1 (pervious).
                            for (int j = 0; j < 10; j++)
                            {
                                value = value + adc[0, j].ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + " ";
                            }
                            break;
                        case 5:
                            keyword = "ADC PERVIOUS";
                            for (int j = 0; j < 10; j++)
                            {
                                value = value + adc[1, j].ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + " ";
                            }
                            break;
                    }
                    this.TokensTable[k][i, 0] = keyword.Trim();
                    this.TokensTable[k][i, 1] = value.Trim();
                    keyword = "";
                    value = "";
                }
            }
        }

        /// <summary>
        /// Rebuilds [ADJUSTMENTS] as three-column rows: one row for each adjustment found by
        /// findAdjust, followed by every row kept in subAdjust.
        /// </summary>
        private void pullAdjust()
        {                        
            int[] taglist = new int[4];
            int n = 0;
            for (int i = 0; i < 4; i++)
            {
                taglist[i] = findAdjust(i);
                if (taglist[i] != -1)
                    n = n + 1;
            }
            // The section is looked up and written only when n > 0. With none found, the subAdjust
            // rows are not written either.
            if (n > 0)
            {
                int k = this.get_ktokens("[ADJUSTMENTS]");
                // Example: two found adjustments and three subAdjust rows give a 5-row grid.
                this.TokensTable[k] = new string[n + this.subAdjust.Count, 3];
                this.TokensRow[k] = n + this.subAdjust.Count;
                this.TokensCol[k] = 3;
                this.TokensTableDesc[k] = new string[this.TokensRow[k]][];

                string values;
                for (int i = 0; i < n; i++)
                {
                    values = "";
                    // Each row joins twelve values from pullAdjustValue(j, tag), and the string
                    // keeps its trailing space because it is not trimmed.
                    for (int j = 0; j < 12; j++)
                        values = values + pullAdjustValue(j, taglist[i]).ToString(System.Globalization.CultureInfo.InvariantCulture) + " ";
                    switch (taglist[i])
                    {
                        case 0:
                            this.TokensTable[k][i, 0] = "TEMPERATURE";
                            break;
                        case 1:
                            this.TokensTable[k][i, 0] = "EVAPORATION";
                            break;
                        case 2:
                            this.TokensTable[k][i, 0] = "RAINFALL";
                            break;
                        case 3:
                            this.TokensTable[k][i, 0] = "CONDUCTIVITY";
                            break;

                    }
                    // The middle column is empty for the adjustments built here.
                    this.TokensTable[k][i, 1] = "";
                    this.TokensTable[k][i, 2] = values;

                }
                // subAdjust rows follow in list order from row n. Each row needs at least three
                // entries, which are copied as they are.
                int kk = n;
                foreach (string[] row in this.subAdjust)
                {
                    this.TokensTable[k][kk, 0] = row[0];
                    this.TokensTable[k][kk, 1] = row[1];
                    this.TokensTable[k][kk, 2] = row[2];
                    kk++;

                }
            }
        }

        /// <summary>
        /// Rebuilds [OPTIONS] as keyword/value rows, one for each option code that findOption
        /// reports. Each code indexes SWMM_Options for the keyword and picks the formatting case
        /// for the value.
        /// </summary>
        private void pullOptions()
        {
            int k = this.get_ktokens("[OPTIONS]");

            // The 43 slots match the 43 keywords below. Only the first n codes are read, so found
            // codes are expected to lead.
            int[] taglist = new int[43];
            int n = 0;
            for (int i = 0; i < taglist.Length; i++)
            {
                taglist[i] = findOption(i);
                if (taglist[i] != -1)
                    n = n + 1;
            }
            string[] SWMM_Options = { "FLOW_UNITS"
                                        ,"INFILTRATION"
                                        ,"FLOW_ROUTING"
                                        ,"START_DATE"
                                        ,"START_TIME"
                                        ,"END_DATE"
                                        ,"END_TIME"
                                        ,"REPORT_START_DATE"
                                        ,"REPORT_START_TIME"
                                        ,"SWEEP_START"
                                        ,"SWEEP_END"
                                        ,"DRY_DAYS"
                                        ,"WET_STEP"
                                        ,"DRY_STEP"
                                        ,"ROUTING_STEP"
                                        ,"RULE_STEP"
                                        ,"REPORT_STEP"
                                        ,"ALLOW_PONDING"
                                        ,"INERTIAL_DAMPING"//18
                                        ,"SLOPE_WEIGHTING"
                                        ,"VARIABLE_STEP"
                                        ,"NORMAL_FLOW_LIMITED"
                                        ,"LENGTHENING_STEP"
                                        ,"MIN_SURFAREA"
                                        ,"COMPATIBILITY"
                                        ,"SKIP_STEADY_STATE"
                                        ,"TEMPDIR"
                                        ,"IGNORE_RAINFALL"
                                        ,"FORCE_MAIN_EQUATION"
                                        ,"LINK_OFFSETS"
                                        ,"MIN_SLOPE"
                                        ,"IGNORE_SNOWMELT"
                                        ,"IGNORE_GROUNDWATER"
                                        ,"IGNORE_ROUTING"
                                        ,"IGNORE_QUALITY"
                                        ,"MAX_TRIALS"
                                        ,"HEAD_TOLERANCE"
                                        ,"SYS_FLOW_TOL"
                                        ,"LAT_FLOW_TOL"
                                        ,"IGNORE_RDII"
                                        ,"MINIMUM_STEP"
                                        ,"THREADS"
                                        ,"SURCHARGE_METHOD"};
            this.TokensTable[k] = new string[n, 2];
            this.TokensTableDesc[k] = new string[n][];
            this.TokensRow[k] = n;
            this.TokensCol[k] = 2;
            // Numeric fields are set to 0 before pull_Options fills the struct by reference, so a
            // field it leaves alone reads as 0.
            Options options = new Options();
            options.FlowUnits=0;
            options.Infilration=0;
            options.LinkOffsets=0;
            options.MinSlope=0;
            options.SweepStartDay=0;
            options.SweepEndMonth=0;
            options.SweepEndDay=0;
            options.DryDays=0;          
            options.Report_Step=0;
            options.Wet_Step=0;
            options.Dry_Step=0;
            options.Route_Step=0;
          
            options.InerDamp=0;
            options.NormFlowLim=0;
            options.ForceMainEq=0;
            options.VariStep = 0;
            options.LenStep = 0;
            options.MinSurfArea = 0;
            options.Max_Trials = 0;
            options.HeadTol = 0;
            options.SysFlow = 0;
            options.LatFlow = 0;
            options.MinStep = 0;
            options.Threads = 0;
            options.Compat = 0;
            options.Rule_Step = 0;
            options.SurchrgMthd = 0;
            pull_Options(ref options);


            // Eleven string options are read once, before the loop, from pullOptionStr slots 0 to
            // 10.
            string Routing=Marshal.PtrToStringAnsi(pullOptionStr(0));
            string UsePond=Marshal.PtrToStringAnsi(pullOptionStr(1));
            string SkipSteady=Marshal.PtrToStringAnsi(pullOptionStr(2));
            string PondAllowed=Marshal.PtrToStringAnsi(pullOptionStr(3));
            string IgnoreRainfall=Marshal.PtrToStringAnsi(pullOptionStr(4));
            string IgnoreSnowmelt = Marshal.PtrToStringAnsi(pullOptionStr(5));
            string IgnoreGroundWater = Marshal.PtrToStringAnsi(pullOptionStr(6));
            string IgnoreRouting = Marshal.PtrToStringAnsi(pullOptionStr(7));
            string IgnoreQuality = Marshal.PtrToStringAnsi(pullOptionStr(8));
            string IgnoreRDII = Marshal.PtrToStringAnsi(pullOptionStr(9));
            string TempDir = Marshal.PtrToStringAnsi(pullOptionStr(10));
            // These lookups are indexed by numeric option fields; a value outside an array's range
            // throws IndexOutOfRangeException.
            string[] flowu = { "CFS", "GPM", "MGD", "CMS", "LPS", "MLD" };
            string[] infiltrationmethod = { "HORTON", "MODIFIED_HORTON", "GREEN_AMPT", "MODIFIED_GREEN_AMPT", "CURVE_NUMBER" };
            string[] innerdamping = { "NONE", "PARTIAL", "FULL" };
			string[] nflim = { "SLOPE", "FROUDE", "BOTH" };
			string[] offsetd = { "DEPTH", "ELEVATION" };
			string[] forcemain = { "H-W", "D-W" };
            string[] surchrgmthd = { "EXTRAN", "SLOT" };
            for (int i=0; i<n; i++)
            {
                this.TokensTable[k][i, 0] = SWMM_Options[taglist[i]];
                int h=0;
                int m = 0;
                int s = 0;
                switch(taglist[i])
                {
                    case 0:
                        this.TokensTable[k][i, 1] = flowu[options.FlowUnits];
                        break;
                    case 1:
                        this.TokensTable[k][i, 1] = infiltrationmethod[options.Infilration];
                        break;
                    case 2:
                        this.TokensTable[k][i, 1] = Routing;
                        break;
                    // Date buffers hold 12 characters and time buffers 9. The
                    // exportOptionDateTimes slot differs from the option code: START uses slots 0
                    // and 1.
                    case 3:
                        System.Text.StringBuilder buffer = new System.Text.StringBuilder(12);
                        exportOptionDateTimes(0, buffer);
                        this.TokensTable[k][i, 1] = buffer.ToString();
                        break;
                    case 4: 
                        System.Text.StringBuilder buffer2 = new System.Text.StringBuilder(9);
                        exportOptionDateTimes(1, buffer2);
                        this.TokensTable[k][i, 1] = buffer2.ToString();
                        break;
                    // REPORT_START_DATE and REPORT_START_TIME (codes 7 and 8) use slots 2 and 3.
                    case 7: 
                        System.Text.StringBuilder buffer3 = new System.Text.StringBuilder(12);
                        exportOptionDateTimes(2, buffer3);
                        this.TokensTable[k][i, 1] = buffer3.ToString();
                        break;
                    case 8: 
                        System.Text.StringBuilder buffer4 = new System.Text.StringBuilder(9);
                        exportOptionDateTimes(3, buffer4);
                        this.TokensTable[k][i, 1] = buffer4.ToString();
                        break;
                    // END_DATE and END_TIME use slots 4 and 5, although their codes 5 and 6 come
                    // before the report codes.
                    case 5: 
                        System.Text.StringBuilder buffer5 = new System.Text.StringBuilder(12);
                        exportOptionDateTimes(4, buffer5);
                        this.TokensTable[k][i, 1] = buffer5.ToString();
                        break;
                    case 6: 
                        System.Text.StringBuilder buffer6 = new System.Text.StringBuilder(9);
                        exportOptionDateTimes(5, buffer6);
                        this.TokensTable[k][i, 1] = buffer6.ToString();
                        break;
                    case 9: 
                        // Month and day are zero-padded to "MM/DD", so month 4 and day 15 give
                        // "04/15".
                        string sweepStart = options.SweepStartMonth<10?("0"+options.SweepStartMonth.ToString()):options.SweepStartMonth.ToString();
                        sweepStart = sweepStart + (options.SweepStartDay < 10 ? "/0" + options.SweepStartDay.ToString() : "/" + options.SweepStartDay.ToString());
                        this.TokensTable[k][i, 1] = sweepStart;
                        break;
                    case 10:
                        string sweepEnd = options.SweepEndMonth < 10 ? ("0" + options.SweepEndMonth.ToString()) : options.SweepEndMonth.ToString();
                        sweepEnd = sweepEnd + (options.SweepEndDay < 10 ? "/0" + options.SweepEndDay.ToString() : "/" + options.SweepEndDay.ToString());
                        this.TokensTable[k][i, 1] =sweepEnd;
                        break;
                    case 11:
                        // The cast to int drops any fractional part before the value is written.
                        this.TokensTable[k][i, 1] = ((int)options.DryDays).ToString();
                        break;
                    case 12:
                        // Each part is padded to two digits: h = 0, m = 15, s = 0 gives
                        // "00:15:00". Hours of 10 or more are written in full.
                        convertSeconds2Time(options.Wet_Step, out h, out m, out s);
                        this.TokensTable[k][i, 1] = (h<10?"0"+h.ToString()+":":h.ToString()+":")+(m < 10 ? "0" + m.ToString() + ":" : m.ToString() + ":")+(s < 10 ? "0" + s.ToString() : s.ToString());
                        break;
                    case 13:
                        convertSeconds2Time(options.Dry_Step, out h, out m, out s);
                        this.TokensTable[k][i, 1] = (h < 10 ? "0" + h.ToString() + ":" : h.ToString() + ":") + (m < 10 ? "0" + m.ToString() + ":" : m.ToString() + ":") + (s < 10 ? "0" + s.ToString() : s.ToString());
                        break;
                    case 14:
                        // ROUTING_STEP is written as a plain invariant number, not as a time.
                        this.TokensTable[k][i, 1] = options.Route_Step.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case 15:
                        convertSeconds2Time(options.Rule_Step, out h, out m, out s);
                        this.TokensTable[k][i, 1] = (h < 10 ? "0" + h.ToString() + ":" : h.ToString() + ":") + (m < 10 ? "0" + m.ToString() + ":" : m.ToString() + ":") + (s < 10 ? "0" + s.ToString() : s.ToString());
                        break;
                    case 16:
                        convertSeconds2Time(options.Report_Step, out h, out m, out s);
                        this.TokensTable[k][i, 1] = (h < 10 ? "0" + h.ToString() + ":" : h.ToString() + ":") + (m < 10 ? "0" + m.ToString() + ":" : m.ToString() + ":") + (s < 10 ? "0" + s.ToString() : s.ToString());
                        break;
                    case 17:
                        // ALLOW_PONDING takes string slot 1, SLOPE_WEIGHTING slot 3 and
                        // SKIP_STEADY_STATE slot 2.
                        this.TokensTable[k][i, 1] = UsePond;
                        break;
                    case 18:
                        this.TokensTable[k][i, 1] = innerdamping[options.InerDamp];
                        break;
                    case 19:
                        this.TokensTable[k][i, 1] = PondAllowed;
                        break;
                    case 20:
                        this.TokensTable[k][i, 1] = options.VariStep.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        break; 
                    case 21:
                        this.TokensTable[k][i, 1] = nflim[options.NormFlowLim];
                        break;
                    case 22:
                        this.TokensTable[k][i, 1] = options.LenStep.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case 23:
                        this.TokensTable[k][i, 1] = options.MinSurfArea.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case 24:
                        string compatibility="";
                        // Compat 0, 1 and 2 map to "5", "3" and "4"; any other value leaves the
                        // cell empty.
                        switch(options.Compat)
                        {
                            case 0:
                                compatibility = "5";
                                break;
                            case 1:
                                compatibility = "3";
                                break;
                            case 2:
                                compatibility = "4";
                                break;
                        }
                        this.TokensTable[k][i, 1] = compatibility;
                        break;
                    case 25:
                        this.TokensTable[k][i, 1] = SkipSteady;
                        break;
                    case 26:
                        this.TokensTable[k][i, 1] = TempDir;
                        break;
                    case 27:
                        this.TokensTable[k][i, 1] = IgnoreRainfall;
                        break;
                    case 28:
                        this.TokensTable[k][i, 1] = forcemain[options.ForceMainEq];
                        break;
                    case 29:
                        this.TokensTable[k][i, 1] = offsetd[options.LinkOffsets];
                        break;
                    case 30:
                        this.TokensTable[k][i, 1] = options.MinSlope.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case 31:
                        this.TokensTable[k][i, 1] = IgnoreSnowmelt;
                        break;
                    case 32:
                        this.TokensTable[k][i, 1] = IgnoreGroundWater;
                        break;
                    case 33:
                        this.TokensTable[k][i, 1] = IgnoreRouting;
                        break;
                    case 34:
                        this.TokensTable[k][i, 1] = IgnoreQuality;
                        break;
                    case 35:
                        // Max_Trials and Threads use the default ToString.
                        this.TokensTable[k][i, 1] = options.Max_Trials.ToString();
                        break;
                    case 36:
                        this.TokensTable[k][i, 1] = options.HeadTol.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        break;  
                    case 37:
                        this.TokensTable[k][i, 1] = options.SysFlow.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        break;  
                    case 38:
                        this.TokensTable[k][i, 1] = options.LatFlow.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case 39:
                        this.TokensTable[k][i, 1] = IgnoreRDII;
                        break;
                    case 40:
                        this.TokensTable[k][i, 1] = options.MinStep.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        break; 
                    case 41:
                        this.TokensTable[k][i, 1] = options.Threads.ToString();
                        break;
                    case 42:
                        this.TokensTable[k][i, 1] = surchrgmthd[options.SurchrgMthd];
                        break; 


                }
            }
        }

        /// <summary>
        /// Rebuilds [RAINGAGES] with one five-column row per gage: name, rain type, interval, snow
        /// factor and a packed source description.
        /// </summary>
        private void pullRaingage()
        {
            // The gage count from NumRaingages sets the row count, and the descriptions are reset
            // to that many null rows.
            int n = NumRaingages();
            int k = this.get_ktokens("[RAINGAGES]");
            string[] rainType = { "INTENSITY", "VOLUME", "CUMULATIVE" };
            this.TokensTable[k] = new string[n,5];
            this.TokensRow[k]=n;
            this.TokensCol[k] = 5;
            this.TokensTableDesc[k] = new string[this.TokensRow[k]][];

            // One struct is reused for every gage, and pull_Raingage refills it for gage i on each
            // pass.
            Raingage raingage = new Raingage();
            raingage.tSeries=0;
            raingage.rainType=0;
            raingage.rainInterval = 0;
            raingage.rainUnits=0;
            raingage.snowFactor=0;

            string station = "";
            string fileName = "";
            string source = "";
            for (int i=0;i<n;i++) 
            {
                // These are reset for each gage so that a FILE gage's station and start date do
                // not carry into the next gage.
                station = "";
                fileName = "";
                string startDate="";
                source = Marshal.PtrToStringAnsi(pullGageStr(i, 2));
                System.Text.StringBuilder buffer = new System.Text.StringBuilder(12);    
                pull_Raingage(ref raingage, i);
                // Only gages whose source is FILE read a file name and start date; for others
                // station stays empty, so the file name is not read.
                if (source.Equals("FILE"))
                {
                    station = Marshal.PtrToStringAnsi(pullGageStr(i, 3));
                    exportRainDateTimes(i, buffer);
                    startDate = buffer.ToString();
                }
                if (!station.Equals(""))
                    fileName = Marshal.PtrToStringAnsi(pullGageStr(i, 1));
                // Column 0 is the gage name from string slot 0, and rainType indexes the three
                // names, where values outside 0 to 2 throw.
                this.TokensTable[k][i, 0] = Marshal.PtrToStringAnsi(pullGageStr(i, 0));
                this.TokensTable[k][i, 1] = rainType[raingage.rainType];
                // The interval in seconds becomes H:MM, with remaining seconds dropped: 5400 gives
                // "1:30", and 90 gives "0:01". Hours are not padded.
                int rainintvl = raingage.rainInterval/3600;
                this.TokensTable[k][i, 2] = rainintvl.ToString() + ":" + ((raingage.rainInterval-rainintvl*3600) / 60).ToString("D2");
                this.TokensTable[k][i, 3] = (raingage.snowFactor).ToString(System.Globalization.CultureInfo.InvariantCulture);
                string sourceData = "  ";
                // Missing fields are written as placeholders, "*" in quotes for the file name and
                // * for the station, so the columns stay in place.
                if (fileName.Equals(""))
                    fileName = "\"*\"";
                if (station.Equals(""))
                    station = "*";
                // A start date of "01/01/0000" is taken as none and written blank.
                if (startDate.Equals("01/01/0000"))
                    startDate = "";
                if (source.Equals("FILE"))
                {
                    // A FILE gage packs its source, quoted file name, station, units ("IN" when
                    // rainUnits is 0, otherwise "MM") and start date into one cell, after two
                    // leading spaces.
                    sourceData = sourceData + source + "       " + fileName + "             " + station + "          " + (raingage.rainUnits == 0 ? "IN" : "MM") + "        " + startDate;
                }
                else
                {
                    // Other sources write the source keyword and the name of the gage's time
                    // series.
                    sourceData = sourceData + source + " " + Marshal.PtrToStringAnsi(pullTimeID(raingage.tSeries, 0));
                }
                this.TokensTable[k][i, 4] = sourceData;

            }
        }
	}
}
