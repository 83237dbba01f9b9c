/*
 * Loads an input file through external reader calls, copies each section into in-memory tables,
 * writes those tables back out as column-aligned text, and offers repairs on them. The tables are
 * parallel arrays indexed by section: Tokens holds each section's heading, TokensTable its cells,
 * TokensRow its live row count, TokensCol and TokensColWidth its layout, TokensH1 to TokensH3 its
 * header lines, and TokensTableDesc the comment lines printed ahead of each row. Read fills the
 * tables. The lookup helpers, Write and the repair methods then work on them. The repairs add
 * square polygons, merge coincident junctions or add a default outlet. They find sections with
 * get_ktokens and rows mostly with get_krow1, edit the tables in place while keeping TokensRow in
 * step, and report through ErrorMsg or returned text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.IO;
using GalreBex;
using System.Windows.Forms;

namespace EvnoMex
{
    public partial class SWMM5INP
    {
        #region Private methods

        /// <summary>
        /// Fetches each stored description by index, splits its text into lines and stores the
        /// lines in TokensTableDesc at the item's section and row, where Write prints them just
        /// above that row.
        /// </summary>
        private void pullDescriptions()
        {
            int numDescripts = NumDescripts();
            if (numDescripts > 0)
            {
                Description desc = default(Description);

                for (int i = 0; i < numDescripts; i++)
                {
                    // Reset before each fetch so a section or row from the previous description
                    // cannot be reused if pull_Description leaves a field unset.
                    desc.section = -1;
                    desc.index = -1;
                    // A fresh buffer per description keeps one description's text from running
                    // into the next.
                    StringBuilder buffer = new StringBuilder(10 * 1024);
                    pull_Description(ref desc, i);
                    exportDescriptionText(i, buffer);

                    //get rows
                    string sbufferLeft = buffer.ToString();
                    List<string> lines = new List<string>();
                    // Cuts the text at each newline and drops the newline itself; a remainder of
                    // exactly one newline ends the loop, so a trailing blank line is not kept.
                    // Example: "a\nb\n" gives the lines "a" and "b", and "a\n\n" gives only "a".
                    while (sbufferLeft.Length > 0)
                    {
                        lines.Add(sbufferLeft.Substring(0, sbufferLeft.IndexOf("\n")));
                        sbufferLeft = sbufferLeft.Substring(sbufferLeft.IndexOf("\n") + 1);
                        if (sbufferLeft.Equals("\n"))
                            sbufferLeft = "";
                    }
                    string[] desclines = lines.ToArray();

                    // The section number from pull_Description uses a different order from the
                    // token tables, so it is mapped before it is used as a TokensTableDesc index;
                    // the row index is used unchanged.
                    desc.section = this.sectionSwap(desc.section);

                    // Replaces any description already stored for that row.
                    TokensTableDesc[desc.section][desc.index] = desclines;
                }
            }
        }

        #endregion

        /// <summary>
        /// Maps a section number in the order used by pullDescriptions to the index of the same
        /// section in the token tables. Some groups shift by a fixed amount and others are swapped
        /// outright: for example 3 gives 5, 5 gives 3, 16 gives 19, 27 gives 32 and 49 gives 9. Any
        /// value not listed, such as -1, 0, 4 or anything above 53, is returned unchanged.
        /// </summary>
        public int sectionSwap(int section)
        {
            //resort sections
            if (section == 3 || section == 9 || section == 10 || section == 15 || section == 37 || section == 38)
            {
                return section + 2;
            }
            else if (section == 5)
            {
                return 3;
            }
            else if (section == 49)
            {
                return 9;
            }
            else if (section == 50)
            {
                return 10;
            }
            else if (section == 14)
            {
                return 18;
            }
            else if ((section >15 && section < 27)||(section==11)||(section==12)||(section==13)||(section==34)||(section==39))
            {
                return section + 3;
            }
            else if (section == 27 || section == 28 || section == 30 || section == 31 || section == 33)
            {
                return section + 5;
            }
            else if (section == 29)
            {
                return section + 1;
            }
            else if (section == 32)
            {
                return 41;
            }
            else if (section == 35)
            {
                return 31;
            }
            else if (section == 36)
            {
                return 34;
            }
            else if (section >= 40 && section <= 42)
            {
                return section + 7;
            }
            else if (section == 43)
            {
                return 51;
            }
            else if (section == 44)
            {
                return 50;
            }
            else if (section == 45)
            {
                return 52;
            }
            else if (section == 46)
            {
                return 45;
            }
            else if (section == 47)
            {
                return 53;
            }
            else if (section == 48)
            {
                return 46;
            }
            else if (section == 51)
            {
                return 13;
            }
            else if (section == 52)
            {
                return 43;
            }
            else if (section == 53)
            {
                return 44;
            }
            else
                return section;
        }

        #region Public methods

        #region Input File operations
        /// <summary>
        /// Loads the file named by sPath and sFileName into the tables and returns true on success.
        /// Once a read has succeeded, later calls return true at once without reading again.
        /// Messages are appended to ErrorMsg, which is cleared at the start of each real read.
        /// </summary>
        public bool Read()
        {
            if (fileRead) return fileRead;
            string fileName = Path.Combine(sPath, sFileName);
            ErrorMsg = "";
            if (!File.Exists(fileName))
            {
                ErrorMsg += "Error: File does not exist. " + Environment.NewLine + fileName + Environment.NewLine;
                return false;
            }
            
            // The reader's diagnostics go to a report file beside the input, named after it with
            // _Error.rpt, so model.inp gives model_Error.rpt; the status of opening it is checked
            // together with the read result below.
            int reportError = read_ReportFile(Path.Combine(sPath, Path.GetFileNameWithoutExtension(sFileName) + "_Error.rpt"));
            int error;
            try
            {
                // An exception from the reader becomes error -1 so the report can still be closed
                // and inspected.
                error = read_InputFile(fileName);
            }
            catch (Exception) 
            {
                error = -1;
                ErrorMsg += "SWMM5 Dll Internal Error." + Environment.NewLine;
            }
            close_ReportFile();
            // Only critical errors in the report decide failure. When the report has none, any
            // nonzero code from read_InputFile is cleared to 0, including the -1 set for an
            // exception.
            if (!RptCriticalErrors(Path.Combine(sPath, Path.GetFileNameWithoutExtension(sFileName) + "_Error.rpt")))
            {
                error = 0;
            }
            else 
            {
                ErrorMsg += "Errors Generated by Swmm5 dll." + Environment.NewLine;
            }

            // A nonzero result from read_ReportFile fails the read even when parsing succeeded.
            if (error != 0 || reportError != 0)
            {
                ErrorMsg += "Error: File open  and read failed. " + Environment.NewLine + fileName + Environment.NewLine;
                return false;
            }

            try
            {
                // fileRead is set before the pulls and cleared again if any of them throws, so it
                // ends true only when every pull completed.
                fileRead = true;
                pullFileTitle();
                pullOptions();
                pullFiles();
                pullRaingage();
                pullTemperature();
                pullEvaporation();
                pullSubcatch();
                // Runs right after the subcatchments and depends on pullOptions having run. It
                // reads the INFILTRATION value from the [OPTIONS] table to set the header lines
                // and column count of [INFILTRATION].
                EvaluateInfiltrationOption(get_ktokens("[INFILTRATION]"));
                pullAquifer();
                pullSnowpacks();
                pullNodes();
                pullLinks();
                pullTransects();
                pullControls();
                pullPollutants();
                pullLandUse();
                pullBuildUp();
                pullWashOff();
                pullCoverage();
                pullDWF();
                pullPattern();
                pullUnitHyd();
                pullLoading();
                pullTreatment();
                pullCurves();
                pullTS();
                pullReport();
                pullVertices();
                pullPolygons();
                pullLabels();
                pullSymbols();
                pullBackdrop();
                pullTags();
                pullProfiles();
                pullMap();
                pullLIDControl();
                pullLIDUsage();
                pullGWF();
                pullAdjust();
                pullEvents();
                // Descriptions come last; they only fill TokensTableDesc entries indexed by
                // section and row.
                pullDescriptions();
            }
            catch (Exception)
            {
                ErrorMsg += "SWMM5 Dll Internal Error." + Environment.NewLine;
                fileRead = false;
            }
            // Reached whether or not the pulls succeeded, so readCount also counts reads whose
            // pulls failed.
            close_InputFile();
            readCount++;
            return fileRead;
        }

        /// <summary>
        /// Splits a whole number of seconds into hours, minutes and seconds with integer division:
        /// 3725 gives 1, 2 and 5. Hours are not wrapped at 24. A negative input gives parts that
        /// are zero or negative, so -65 gives 0, -1 and -5.
        /// </summary>
        public void convertSeconds2Time(int TotalSeconds, out int hr, out int min, out int s)
        {
            hr = TotalSeconds / 3600;
            int remain = TotalSeconds % 3600;
            min = remain / 60;
            s = remain % 60;
        }
        public void convertSeconds2Time(double TotalSeconds, out int hr, out int min, out int s)
        {
            // Rounds to the nearest second, with halves going up, before splitting: 59.5 becomes
            // 60, which gives 0, 1 and 0.
            int sc = (int)Math.Floor(TotalSeconds + 0.5);
            convertSeconds2Time(sc, out hr, out min, out s);
        }
        #endregion

        #region Table Functions
        /// <summary>
        /// Marks every section as having no rows but keeps the tables themselves. Write and the row
        /// lookups stop at TokensRow, so they treat each section as empty.
        /// </summary>
        public void ClearTables()
        {
            for (int i = 0; i < nTokens; i++)
                TokensRow[i] = 0;
        }

        /// <summary>
        /// Sets the header lines, column count and column widths of the section at ktokens, which
        /// Read passes as [INFILTRATION], to match the INFILTRATION value in [OPTIONS]. Returns an
        /// empty string on success. Otherwise it shows the problem in a modal message box, returns
        /// the same text and leaves the section's layout unchanged.
        /// </summary>
        private string EvaluateInfiltrationOption(int ktokens)
        {
            string rs = "";
            int kopts = this.get_ktokens("[OPTIONS]");
            if (kopts > -1)
            {
                // The option names sit in column 0 of [OPTIONS] and their values in column 1.
                int infOption = this.get_krow1(kopts, 0, "INFILTRATION");
                if (infOption > -1)
                {
                    if ((TokensTable[kopts][infOption, 1]).Equals("HORTON", StringComparison.OrdinalIgnoreCase))
                    {
                        TokensH1[ktokens] = ";;Subcatchment   MaxRate    MinRate    Decay      DryTime    MaxInfil  ";
                        TokensH2[ktokens] = ";;-------------- ---------- ---------- ---------- ---------- ----------";
                        TokensCol[ktokens] = 6;
                        // Widths are computed from TokensH2, so the dashed header and TokensCol
                        // must describe the same number of columns.
                        TokensColWidth[ktokens] = GetColWidth(TokensH2[ktokens]);
                    }
                    else if ((TokensTable[kopts][infOption, 1]).Equals("GREEN_AMPT", StringComparison.OrdinalIgnoreCase))
                    {
                        TokensH1[ktokens] = ";;Subcatchment   Suction    HydCon     IMDmax    ";
                        TokensH2[ktokens] = ";;-------------- ---------- ---------- ----------";
                        TokensCol[ktokens] = 4;
                        TokensColWidth[ktokens] = GetColWidth(TokensH2[ktokens]);
                    }
                    else if ((TokensTable[kopts][infOption, 1]).Equals("CURVE_NUMBER", StringComparison.OrdinalIgnoreCase))
                    {
                        TokensH1[ktokens] = ";;Subcatchment   CurveNum   HydCon     DryTime   ";
                        TokensH2[ktokens] = ";;-------------- ---------- ---------- ----------";
                        TokensCol[ktokens] = 4;
                        TokensColWidth[ktokens] = GetColWidth(TokensH2[ktokens]);
                    }
                    else
                    {
                        rs = "Infiltration option " + TokensTable[kopts][infOption, 1] + " not recognized";
                    }
                }
                else
                {
                    rs = "Infiltration option not found";
                }
            }
            else
            {
                rs = "[OPTIONS] not found";
            }

            if (rs.Length > 0)
                MessageBox.Show(rs, "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Error);

            return rs;
        }
        #endregion

        #region Write operations
        /// <summary>
        /// Writes every section to the file at sPath and sFileName and replaces its contents, then
        /// returns the number of lines written. A section is written as its token line, up to three
        /// header lines, and for each row any description lines followed by the row text. A blank
        /// line closes each section, and these blank lines are not counted.
        /// </summary>
        public int Write()
        {
            StreamWriter sw = new StreamWriter(Path.Combine(sPath, sFileName), false);
            int nrows = 0;
            for (int k = 0; k < nTokens; k++)
            {
                sw.WriteLine(Tokens[k]);
                nrows++;
                // Header lines nest: H2 is written only when H1 exists and H3 only when H2 exists,
                // so a null H1 suppresses all three.
                if (TokensH1[k] != null)
                {
                    sw.WriteLine(TokensH1[k]);
                    nrows++;
                    if (TokensH2[k] != null)
                    {
                        sw.WriteLine(TokensH2[k]);
                        nrows++;
                        if (TokensH3[k] != null)
                        {
                            sw.WriteLine(TokensH3[k]);
                            nrows++;
                        }
                    }
                }
                if (TokensTable[k] != null)
                {
                    // Only the first TokensRow[k] rows are written; cells filled beyond that count
                    // are ignored.
                    for (int j = 0; j < TokensRow[k]; j++)
                    {
                        //check for desc to write
                        if (TokensTableDesc[k] != null && TokensTableDesc[k][j]!=null)
                        {
                            for(int i=0;i<TokensTableDesc[k][j].Length;i++)
                            {
                                sw.WriteLine(TokensTableDesc[k][j][i]);
                                nrows++;
                            }
                        }

                        string outstr = "";
                        // Every column except the last is padded to its width, and a missing cell
                        // counts as a single space. If a value fills or exceeds its width, one
                        // space is added so columns never run together. With width 5, "AB" becomes
                        // "AB   " and "ABCDEF" becomes "ABCDEF ".
                        for (int i = 0; i < TokensCol[k] - 1; i++)
                        {
                            string s = " ";
                            if (TokensTable[k][j, i] != null)
                            {
                                s = TokensTable[k][j, i];
                            }
                            outstr += s.PadRight(TokensColWidth[k][i]);
                            if (!outstr.Substring(outstr.Length - 1).Equals(" "))
                                outstr += " ";
                            
                        }
                        // The last column is appended without padding. If it is null nothing is
                        // added, and the row ends with the previous column's padding.
                        outstr += TokensTable[k][j, TokensCol[k] - 1];
                        sw.WriteLine(outstr);
                        nrows++;
                    }
                }
                sw.WriteLine("");
            }
            sw.Close();
            return nrows;
        }
        #endregion

        #region Read/Write/Pull helping functions
        
        /// <summary>
        /// Returns the index of the section whose token matches stoken ignoring case, so
        /// "[options]" finds "[OPTIONS]". Returns -1 when no section matches, and -1 is not a valid
        /// index into the table arrays.
        /// </summary>
        public int get_ktokens(string stoken)
        {
            int k = 0;
            while (k < nTokens && !stoken.Equals(Tokens[k], StringComparison.OrdinalIgnoreCase)) k++;
            if (k == nTokens)
            {
                k = -1;
            }
            return k;
        }
        /// <summary>
        /// Returns the first row of section ktokens whose column kc0 equals s0 ignoring case.
        /// Returns -1 when the section has no table or no row matches. Only rows below TokensRow
        /// are searched, and ktokens must be a valid section index.
        /// </summary>
        public int get_krow1(int ktokens, int kc0, string s0)
        {
            int k = -1;
            if (TokensTable[ktokens] != null)
            {
                k = 0;
                while (k < TokensRow[ktokens] && !s0.Equals(TokensTable[ktokens][k, kc0], StringComparison.OrdinalIgnoreCase)) k++;
                if (k == TokensRow[ktokens]) k = -1;
            }
            return k;
        }
        /// <summary>
        /// Counts the rows of section ktokens whose column kc0 equals s0 ignoring case, and gives 0
        /// when the section has no table. Used where one name spans many rows, such as the vertices
        /// of a polygon.
        /// </summary>
        public int count_rows(int ktokens, int kc0, string s0)
        {
            int k = 0;
            if (TokensTable[ktokens] != null)
            {
                for (int i = 0; i < TokensRow[ktokens]; i++)
                {
                    if (s0.Equals(TokensTable[ktokens][i, kc0], StringComparison.OrdinalIgnoreCase))
                        k++;
                }
            }
            return k;
        }
        /// <summary>
        /// Works like get_krow1, but a row must match s0 in column kc0 and s1 in column kc1; the
        /// loop moves on while either comparison fails.
        /// </summary>
        public int get_krow2(int ktokens, int kc0, string s0, int kc1, string s1)
        {
            int k = -1;
            if (TokensTable[ktokens] != null)
            {
                k = 0;
                while (k < TokensRow[ktokens] && (!s0.Equals(TokensTable[ktokens][k, kc0], StringComparison.OrdinalIgnoreCase) ||
                    !s1.Equals(TokensTable[ktokens][k, kc1], StringComparison.OrdinalIgnoreCase))) k++;
                if (k == TokensRow[ktokens]) k = -1;
            }
            return k;
        }
        /// <summary>
        /// Returns the indices of all rows whose column kc0 equals s0 ignoring case, in ascending
        /// order, or an empty array. The table is not checked for null, so this relies on TokensRow
        /// being 0 for a section without a table.
        /// </summary>
        public int[] get_krow1M(int ktokens, int kc0, string s0)
        {
            List<int> ls = new List<int>();
            for (int k = 0; k < TokensRow[ktokens]; k++)
            {
                if (s0.Equals(TokensTable[ktokens][k, kc0], StringComparison.OrdinalIgnoreCase))
                {
                    ls.Add(k);
                }
            }
            int[] lk = new int[ls.Count];
            for (int i = 0; i < ls.Count; i++)
                lk[i] = ls[i];
            return lk;
        }



        /// <summary>
        /// Builds one line per section with its token and row count, such as "  [JUNCTIONS]: 3
        /// rows.". A section with no table gives "empty", and counts of 0 or 1 use the singular
        /// "row".
        /// </summary>
        public string reportTableRows()
        {
            string rstext = "";
            for (int k = 0; k < nTokens; k++)
            {
                rstext += "  " + Tokens[k] + ": ";
                if (TokensTable[k] == null)
                {
                    rstext += "empty";
                }
                else
                {
                    rstext += TokensRow[k].ToString("0") + " row" ;
                    if (TokensRow[k] > 1)
                        rstext += "s";
                }
                rstext += "." + Environment.NewLine;
            }
            return rstext;
        }

        /// <summary>
        /// Reads the given file and turns the integer from swmm_getVersion into its first two
        /// digits joined by a dot, so 52000 would give "5.2". Returns an empty string when the read
        /// fails and passes ErrorMsg back through sErrorMsg. Read returns early once fileRead is
        /// set, so on an object that has already read a file this does not load the new one.
        /// </summary>
        public string GuessVersion(string filePath, string fileName, out string sErrorMsg)
        {
            string ver = "";
            sPath = filePath;
            sFileName = fileName;
            bool okRead = Read();
            if (okRead)
            {
                ver = swmm_getVersion().ToString();
                ver = ver.Substring(0, 1) + "." + ver.Substring(1, 1);
            }
            sErrorMsg = ErrorMsg;
            return ver;
        }

        /// <summary>
        /// Checks that each node has a [COORDINATES] row and each subcatchment has at least one
        /// polygon row, and appends warnings to ErrorMsg. With okCreateSq true, subcatchments
        /// without polygons get squares from AddSquaredPolygons instead of a plain list. Returns
        /// the number of nodes plus subcatchments found missing before any squares are added.
        /// </summary>
        public int CheckMissingCoordinates(bool okCreateSq)
        {
            string[] lsn = NodesMissingCoordinates();
            if (lsn.Length != 0)
            {
                ErrorMsg += "Warning: There are " + lsn.Length.ToString("0") + " nodes without coordinates." + Environment.NewLine;   
                for(int i=0;i<lsn.Length;i++)ErrorMsg += "  " + lsn[i] + Environment.NewLine;
            }

            string[] lsc = SubCatchmentsMissingCoordinates();
            if (lsc.Length != 0)
            {
                if (okCreateSq)
                {
                    ErrorMsg += AddSquaredPolygons(lsc);
                }
                else
                {
                    ErrorMsg += "Warning: There are " + lsc.Length.ToString("0") + " subcatchments without polygons." + Environment.NewLine;
                    for(int i=0;i<lsc.Length;i++)ErrorMsg += "  " + lsc[i] + Environment.NewLine;
                }
            }

            return lsn.Length + lsc.Length;
        }


        /// <summary>
        /// Collects junctions, outfalls, dividers and storage units that have no row in
        /// [COORDINATES]. The array is sized for all nodes and then trimmed to the ntot names found
        /// by passing last index ntot - 1 to Math1D.Copy. All five sections are expected to exist,
        /// because their indexes are used directly.
        /// </summary>
        private string[] NodesMissingCoordinates()
        {
            int[] kt = new int[4];
            kt[0] = get_ktokens("[JUNCTIONS]");
            kt[1] = get_ktokens("[OUTFALLS]");
            kt[2] = get_ktokens("[DIVIDERS]");
            kt[3] = get_ktokens("[STORAGE]");

            int kc = get_ktokens("[COORDINATES]");

            int ntot = 0;
            for (int i = 0; i < kt.Length; i++)
                ntot += TokensRow[kt[i]];

            string[] lmissing = new string[ntot];
            ntot = 0;
            for (int i = 0; i < kt.Length; i++)
            {
                for (int j = 0; j < TokensRow[kt[i]]; j++)
                {
                    string name = TokensTable[kt[i]][j, 0];
                    int krow = get_krow1(kc, 0, name);
                    if (krow == -1)
                    {
                        lmissing[ntot] = name;
                        ntot++;
                    }
                }
            }
            return Math1D.Copy(lmissing, 0, ntot - 1);
        }

        /// <summary>
        /// Finds subcatchments with no vertex row in the polygon section; the token "[Polygons]"
        /// still finds "[POLYGONS]" because get_ktokens ignores case. The result is trimmed as in
        /// NodesMissingCoordinates.
        /// </summary>
        private string[] SubCatchmentsMissingCoordinates()
        {
            int ks = get_ktokens("[SUBCATCHMENTS]");
            int kp = get_ktokens("[Polygons]");
            string[] lmissing = new string[TokensRow[ks]];
            int ntot = 0;
            for (int j = 0; j < TokensRow[ks]; j++)
            {
                string name = TokensTable[ks][j, 0];
                int num = count_rows(kp, 0, name);
              
                if (num == 0)
                {
                    lmissing[ntot] = TokensTable[ks][j, 0];
                    ntot++;
                }
            }
            return Math1D.Copy(lmissing, 0, ntot - 1);
        }
        
        /// <summary>
        /// Gives each listed subcatchment a square polygon centred on its outlet's coordinates and
        /// returns one report line per subcatchment. The square's area is the subcatchment area
        /// times the unit factor. A subcatchment whose outlet has no coordinate row is named in the
        /// report but gets no polygon.
        /// </summary>
        private string AddSquaredPolygons(string[] lsc)
        {
            string rs = "";

            // Called for its side effect: it sets okUSunits, which selects the area factor below.
            IsUSunits();

            int ks = get_ktokens("[SUBCATCHMENTS]");
            int kp = get_ktokens("[Polygons]");
            int kc = get_ktokens("[COORDINATES]");

            if (lsc.Length != 0)
            {
                rs += "Warning: There are " + lsc.Length.ToString("0") + " subcatchments without polygons." + Environment.NewLine;
                for (int i = 0; i < lsc.Length; i++)
                {
                    rs += "  " + lsc[i];
                    int ksrow = get_krow1(ks, 0, lsc[i]);

                    // Column 2 of [SUBCATCHMENTS] is read as the outlet name and column 3 as the
                    // area.
                    string outletnode = TokensTable[ks][ksrow, 2];
                    int kcrow = get_krow1(kc, 0, outletnode);
                    if (kcrow > -1)
                    {

                        double area = double.Parse(TokensTable[ks][ksrow, 3], System.Globalization.CultureInfo.InvariantCulture);
                        // A zero or negative area is replaced by 1 so the square still has a
                        // visible size.
                        if (area <= 0.0)
                            area = 1.0;
                        double assumedArea = (okUSunits) ? 43560 : 10000; // 1acre, 10000m2;
                        // This is half the side of a square with the scaled area. For US units and
                        // area 4, sqrt(43560 * 4) = 417.42, so hside = 208.71. For other units and
                        // area 1, sqrt(10000) = 100 and hside = 50.
                        double hside = Math.Sqrt(assumedArea * area) / 2.0;

                        double node_X = double.Parse(TokensTable[kc][kcrow, 1], System.Globalization.CultureInfo.InvariantCulture);
                        double node_Y = double.Parse(TokensTable[kc][kcrow, 2], System.Globalization.CultureInfo.InvariantCulture);

                        // AddRows is called for the five vertices before they are written. Each
                        // vertex goes to index TokensRow[kp], and the count is then raised, so the
                        // count always points at the next free row.
                        AddRows(kp, 5);
                        int kprow = TokensRow[kp];
                        // The vertices run clockwise from the upper-right corner through
                        // lower-right, lower-left and upper-left. The fifth repeats the first to
                        // close the outline.
                        TokensTable[kp][kprow, 0] = lsc[i];
                        TokensTable[kp][kprow, 1] = (node_X + hside).ToString("0.000", CultureInfo.InvariantCulture);
                        TokensTable[kp][kprow, 2] = (node_Y + hside).ToString("0.000", CultureInfo.InvariantCulture);
                        TokensRow[kp]++;
                        kprow = TokensRow[kp];
                        TokensTable[kp][kprow, 0] = lsc[i];
                        TokensTable[kp][kprow, 1] = (node_X + hside).ToString("0.000", CultureInfo.InvariantCulture);
                        TokensTable[kp][kprow, 2] = (node_Y - hside).ToString("0.000", CultureInfo.InvariantCulture);
                        TokensRow[kp]++;
                        kprow = TokensRow[kp];
                        TokensTable[kp][kprow, 0] = lsc[i];
                        TokensTable[kp][kprow, 1] = (node_X - hside).ToString("0.000", CultureInfo.InvariantCulture);
                        TokensTable[kp][kprow, 2] = (node_Y - hside).ToString("0.000", CultureInfo.InvariantCulture);
                        TokensRow[kp]++;
                        kprow = TokensRow[kp];
                        TokensTable[kp][kprow, 0] = lsc[i];
                        TokensTable[kp][kprow, 1] = (node_X - hside).ToString("0.000", CultureInfo.InvariantCulture);
                        TokensTable[kp][kprow, 2] = (node_Y + hside).ToString("0.000", CultureInfo.InvariantCulture);
                        TokensRow[kp]++;
                        kprow = TokensRow[kp];
                        TokensTable[kp][kprow, 0] = lsc[i];
                        TokensTable[kp][kprow, 1] = (node_X + hside).ToString("0.000", CultureInfo.InvariantCulture);
                        TokensTable[kp][kprow, 2] = (node_Y + hside).ToString("0.000", CultureInfo.InvariantCulture);
                        TokensRow[kp]++;

                        // The area shown is the table value after the zero-or-negative
                        // replacement, with three decimals.
                        rs += " squared polygon added at outlet node " + outletnode + " with area = " + area.ToString("0.000") + " acres";
                    }
                    rs += Environment.NewLine;
                }
            }
            return rs;
        }

        /// <summary>
        /// Sets okUSunits and returns it. The result is false only when [OPTIONS] has a FLOW_UNITS
        /// row whose value is CMS, LPS or MLD, so a missing FLOW_UNITS row counts as US units.
        /// </summary>
        private bool IsUSunits()
        {
            okUSunits = true;
            int ko = get_ktokens("[OPTIONS]");
            int kr = get_krow1(ko, 0, "FLOW_UNITS");
            if (kr != -1)
            {
                string sunit = TokensTable[ko][kr, 1];
                if (sunit.Equals("CMS", StringComparison.OrdinalIgnoreCase) || sunit.Equals("LPS", StringComparison.OrdinalIgnoreCase) || sunit.Equals("MLD", StringComparison.OrdinalIgnoreCase))
                    okUSunits = false;
            }
            return okUSunits;
        }

        /// <summary>
        /// Finds nodes lying within xytol of an earlier node, reports them and returns the report
        /// text. With okDeleteDuplicated true, duplicated junctions are merged into the earlier
        /// node, while other node types are only reported. Example with tolerance 0.06: junctions A
        /// at (0,0), B at (0.05,0) and C at (0.1,0). B links to A, and C links to B because it is
        /// 0.1 from A. The merge pass then moves C's link to A, so A replaces both B and C.
        /// </summary>
        public string DetectDuplicatedNodes(double xytol, bool okDeleteDuplicated)
        {

            string rs = "";

            int[] kt = new int[4];
            kt[0] = get_ktokens("[JUNCTIONS]");
            kt[1] = get_ktokens("[OUTFALLS]");
            kt[2] = get_ktokens("[DIVIDERS]");
            kt[3] = get_ktokens("[STORAGE]");

            int kc = get_ktokens("[COORDINATES]");

            int ntot = 0;
            for (int i = 0; i < kt.Length; i++)
                ntot += TokensRow[kt[i]];

            string[] lname = new string[ntot];
            double[] lx = new double[ntot];
            double[] ly = new double[ntot];
            int[] lt = new int[ntot];

            ntot = 0;
            // Only nodes with a coordinate row are kept. lt records which of the four sections
            // each came from, with 0 meaning [JUNCTIONS].
            for (int i = 0; i < kt.Length; i++)
            {
                for (int j = 0; j < TokensRow[kt[i]]; j++)
                {
                    string name = TokensTable[kt[i]][j, 0];
                    int krow = get_krow1(kc, 0, name);
                    if (krow > -1)
                    {
                        lname[ntot] = name;
                        lx[ntot] = double.Parse(TokensTable[kc][krow, 1], System.Globalization.CultureInfo.InvariantCulture);
                        ly[ntot] = double.Parse(TokensTable[kc][krow, 2], System.Globalization.CultureInfo.InvariantCulture);
                        lt[ntot] = i;
                        ntot++;
                    }
                }
            }
            // Trims all four parallel arrays together so their indexes stay aligned.
            if (ntot < lname.Length)
            {
                lname = Math1D.Copy(lname, 0, ntot - 1);
                lx = Math1D.Copy(lx, 0, ntot - 1);
                ly = Math1D.Copy(ly, 0, ntot - 1);
                lt = Math1D.Copy(lt, 0, ntot - 1);
            }

            // lk[j] holds the index of the earlier node that node j duplicates, or -1.
            int[] lk = Math1D.Uniform(ntot, -1);

            int nc = 0;
            // A later node is linked to the first earlier node within the tolerance, because lk[j]
            // is set only while it is still -1. The node it links to may itself be a duplicate. nc
            // counts linked nodes, not pairs.
            for (int i = 0; i < ntot - 1; i++)
            {
                for (int j = i + 1; j < ntot; j++)
                {
                    if (lk[j] == -1
                        && Math0D.Distance(lx[i], ly[i], lx[j], ly[j]) <= xytol
                        )
                    {
                        lk[j] = i;
                        nc++;
                    }
                }
            }
            if (nc > 0)
            {
                rs += "Warning: There are " + nc.ToString() + " nodes at duplicated positions." + Environment.NewLine;

                if (okDeleteDuplicated)
                {
                    int ndel = 0;
                    // Starts at 1 because node 0 has no earlier node, so its lk stays -1.
                    for (int i = 1; i < ntot; i++)
                    {
                        if (lk[i] > -1)
                        {
                            // A junction already merged away hands its duplicates on to the node
                            // it was merged into.
                            if (lt[lk[i]] == 0 && lk[lk[i]] > -1) lk[i] = lk[lk[i]];
                            // Only junctions are removed. A duplicated outfall, divider or storage
                            // node stays in place with a note.
                            if (lt[i] == 0)
                            {
                                rs += "  Replacing Node " + lname[i] + " by " + lname[lk[i]] + " ..." + Environment.NewLine;
                                rs += DeleteDuplicatedNode(lname[i], lname[lk[i]]);
                                ndel++;
                            }
                            else
                            {
                                rs += "  Node " + lname[i] + " is in the same coordinates as node " + lname[lk[i]] + ". Please consider to leave only one node at that position." + Environment.NewLine;
                            }
                        }
                    }
                    rs += "  Number of nodes replaced at duplicated positions = " + ndel.ToString() + Environment.NewLine;
                }
            }

            return rs;
        }

        /// <summary>
        /// Points subcatchment outlets and conduit ends at sNodeNameOk, then removes junction and
        /// coordinate rows named sNodeNameDuplicated. When the two names are equal ignoring case,
        /// nothing is renamed, and the first matching junction and coordinate rows are kept so only
        /// repeats go. Row matching is case-sensitive, while sameName ignores case. The returned
        /// string is always empty.
        /// </summary>
        private string DeleteDuplicatedNode(string sNodeNameDuplicated, string sNodeNameOk)
        {
            string rs = "";

            bool sameName = sNodeNameDuplicated.Equals(sNodeNameOk, StringComparison.OrdinalIgnoreCase);
       
            int kc;//change nodes name
            if (!sameName)
            {
                // Renames the outlet in column 2 of [SUBCATCHMENTS] and the end nodes in columns 1
                // and 2 of [CONDUITS]; no other section is renamed here.
                kc = get_ktokens("[SUBCATCHMENTS]");
                for (int i = 0; i < TokensRow[kc]; i++)
                {
                    if (TokensTable[kc][i, 2].Equals(sNodeNameDuplicated))
                    {
                        TokensTable[kc][i, 2] = sNodeNameOk;
                    }
                }
                kc = get_ktokens("[CONDUITS]");
                for (int i = 0; i < TokensRow[kc]; i++)
                {
                    if (TokensTable[kc][i, 1].Equals(sNodeNameDuplicated))
                    {
                        TokensTable[kc][i, 1] = sNodeNameOk;
                    }
                    else if (TokensTable[kc][i, 2].Equals(sNodeNameDuplicated))
                    {
                        TokensTable[kc][i, 2] = sNodeNameOk;
                    }
                }
            }

            kc = get_ktokens("[JUNCTIONS]");
            // lok marks the rows to keep. DeleteRows is called only when some row is actually
            // dropped, which means more than one match when the names are equal.
            bool[] lok = new bool[TokensRow[kc]];
            int ndel = 0;
            for (int i = 0; i < TokensRow[kc]; i++)
            {

                lok[i] = !TokensTable[kc][i, 0].Equals(sNodeNameDuplicated);
                if (!lok[i])
                {
                    ndel++;
                    // With equal names the first match is kept: rows J1, J2, J1 keep the first J1
                    // and drop the third row.
                    if (ndel == 1 & sameName)
                        lok[i] = true;
                }
            }
            if (ndel > (sameName ? 1 : 0))
            {
                DeleteRows(kc, lok);
            }

            // The same keep-first rule is applied to [COORDINATES].
            kc = get_ktokens("[COORDINATES]");
            lok = new bool[TokensRow[kc]];
            ndel = 0;
            for (int i = 0; i < TokensRow[kc]; i++)
            {

                lok[i] = !TokensTable[kc][i, 0].Equals(sNodeNameDuplicated);
                if (!lok[i])
                {
                    ndel++;
                    if (ndel == 1 & sameName)
                        lok[i] = true;
                }
            }
            if (ndel > (sameName ? 1 : 0))
            {
                DeleteRows(kc, lok);
            }

            return rs;
        }

        /// <summary>
        /// Parses the [TRANSECTS] rows into per-transect arrays and returns the number of
        /// transects, counted as rows starting with X1. Column 0 of each row holds the whole
        /// record, and its first two characters give the type. NC gives three roughness values, X1
        /// gives the name, point count and bank stations, and GR gives elevation and station pairs.
        /// Problems are collected in profileErrorMessage instead of stopping the parse.
        /// </summary>
        public int getArraysFromTransects()
        {
            int cont = 0;
            int ktr = get_ktokens("[TRANSECTS]");

            for (int i = 0; i < TokensRow[ktr]; i++)
                if (TokensTable[ktr][i, 0].Substring(0, 2).Equals("X1", StringComparison.OrdinalIgnoreCase)) cont++;

            // All arrays are rebuilt, so results from an earlier call are dropped. A transect with
            // no valid GR data keeps null point arrays.
            profileName = new string[cont];
            profileRoughness = new float[cont, 3];
            profileBankSta = new float[cont, 2];
            profilePointsN = new int[cont];
            profilePointsSta = new float[cont][];
            profilePointsElev = new float[cont][];
            profileErrorMessage = "";

            int section = 0;
            bool wasNC = false;
            bool wasX1 = false;
            string gr = "";
            char[] delim = new char[] { ' ' };
            for (int i = 0; i < TokensRow[ktr]; i++)
            {
                string head = TokensTable[ktr][i, 0].Substring(0, 2);
                string rest = TokensTable[ktr][i, 0].Substring(2).Trim();

                bool isNC = head.Equals("NC", StringComparison.OrdinalIgnoreCase);
                bool isX1 = head.Equals("X1", StringComparison.OrdinalIgnoreCase);
                bool isGR = head.Equals("GR", StringComparison.OrdinalIgnoreCase);
                // A second NC or X1 inside the current transect means a new transect has begun.
                // The collected GR values are stored in the current slot, section advances, and
                // the flags and GR text are reset. For NC, X1, GR, NC, X1, GR, slot 0 is filled
                // and slot 1 starts at the second NC, which is then parsed in the same pass.
                if ((wasNC && isNC) || (wasX1 && isX1))
                {
                    //read gr if exist
                    if (gr.Length > 0)
                    {
                        string[] ss = gr.Trim().Split(delim, StringSplitOptions.RemoveEmptyEntries);
                        if (ss.Length % 2 == 0)
                        {
                            // The GR pair count replaces the point count read from X1.
                            profilePointsN[section] = ss.Length / 2;
                            profilePointsSta[section] = new float[profilePointsN[section]];
                            profilePointsElev[section] = new float[profilePointsN[section]];
                            int j = 0;
                            for (int k = 0; k < ss.Length; k++)
                            {
                                // Values come as elevation then station, so k advances twice per
                                // point.
                                if (!float.TryParse(ss[k], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out profilePointsElev[section][j]))
                                    profileErrorMessage += "Error while parsing Elevation: " + ss[k] + " in " + gr + Environment.NewLine;
                                k++;
                                if (!float.TryParse(ss[k], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out profilePointsSta[section][j]))
                                    profileErrorMessage += "Error while parsing Station: " + ss[k] + " in " + gr + Environment.NewLine;
                                j++;
                            }
                        }
                        else
                            profileErrorMessage += "Error while parsing: " + gr + Environment.NewLine;
                    }
                    //end gr 
                    section++;
                    wasNC = false;
                    wasX1 = false;
                    gr = "";
                }

                if (isNC)
                {
                    string[] ss = rest.Split(delim, StringSplitOptions.RemoveEmptyEntries);
                    if (ss.Length == 3)
                    {
                        for (int j = 0; j < 3; j++)
                            if (!float.TryParse(ss[j], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out profileRoughness[section, j]))
                                profileErrorMessage += "Error while parsing Roughness: " + ss[j] + " in " + TokensTable[ktr][i, 0] + Environment.NewLine;
                    }
                    else
                        profileErrorMessage += "Error while parsing: " + TokensTable[ktr][i, 0] + Environment.NewLine;
                    // NC values go into the current slot, so a transect without its own NC row
                    // keeps zero roughness.
                    wasNC = isNC;

                }
                else if (isX1)
                {
                    string[] ss = rest.Split(delim, StringSplitOptions.RemoveEmptyEntries);
                    // The name may contain spaces: every token except the last eight belongs to
                    // it. With nine tokens the name is one token, and with ten it is two tokens
                    // joined by a space. The next three tokens are the point count and the left
                    // and right bank stations. The last five are not read here.
                    if (ss.Length >= 9)
                    {
                        int pos = 0;
                        while (!(pos > ss.Length - 9))
                        {
                            profileName[section] += ss[pos] + " ";
                            pos++;
                        }
                        profileName[section]=profileName[section].Trim();
                        if (!int.TryParse(ss[pos], out profilePointsN[section]))
                            profileErrorMessage += "Error while parsing number of points: " + ss[pos] + " in " + TokensTable[ktr][i, 0] + Environment.NewLine;
                        pos++;
                        if (!float.TryParse(ss[pos], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out profileBankSta[section, 0]))
                            profileErrorMessage += "Error while parsing station left: " + ss[pos] + " in " + TokensTable[ktr][i, 0] + Environment.NewLine;
                        pos++;
                        if (!float.TryParse(ss[pos], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out profileBankSta[section, 1]))
                            profileErrorMessage += "Error while parsing station right: " + ss[pos] + " in " + TokensTable[ktr][i, 0] + Environment.NewLine;
                        pos++;
                    }
                    else
                        profileErrorMessage += "Error while parsing: " + TokensTable[ktr][i, 0] + Environment.NewLine;

                    wasX1 = isX1;
               
                }
                else if (isGR)
                {
                    // GR data may span several rows; the values are joined into one string and
                    // parsed when the transect ends.
                    gr += " " + rest;
                }
                else
                {
                   profileErrorMessage += "Error while parsing first two chars of: " + TokensTable[ktr][i, 0] + Environment.NewLine;
                }
            }
            // The last transect has no following NC or X1 row to end it, so its GR data is stored
            // here.
            if (gr.Length > 0)
            {
                string[] ss = gr.Trim().Split(delim, StringSplitOptions.RemoveEmptyEntries);
                if (ss.Length % 2 == 0)
                {
                    profilePointsN[section] = ss.Length / 2;
                    profilePointsSta[section] = new float[profilePointsN[section]];
                    profilePointsElev[section] = new float[profilePointsN[section]];
                    int j = 0;
                    for (int k = 0; k < ss.Length; k++)
                    {
                        if (!float.TryParse(ss[k], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out profilePointsElev[section][j]))
                            profileErrorMessage += "Error while parsing Elevation: " + ss[k] + " in " + gr + Environment.NewLine;
                        k++;
                        if (!float.TryParse(ss[k], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out profilePointsSta[section][j]))
                            profileErrorMessage += "Error while parsing Station: " + ss[k] + " in " + gr + Environment.NewLine;
                        j++;
                    }
                }
                else
                    profileErrorMessage += "Error while parsing: " + gr + Environment.NewLine;
            }

            return cont;
        }

        /// <summary>
        /// Replaces the whole [RAINGAGES] table with one placeholder row of five columns and drops
        /// any existing rows and descriptions. The fifth cell holds the remaining fields as one
        /// pre-spaced string, which Write prints unpadded as the last column. Headers and column
        /// widths are left unchanged.
        /// </summary>
        public void CreateDefaultRaingage()
        {
            int ktokens = this.get_ktokens("[RAINGAGES]");
            
            TokensTable[ktokens] = new string[1, 5];
            TokensRow[ktokens] = 1;
            TokensCol[ktokens] = 5;
            TokensTableDesc[ktokens] = new string[1][];

            TokensTable[ktokens][0, 0] = "EMPTY";
            TokensTable[ktokens][0, 1] = "INTENSITY";
            TokensTable[ktokens][0, 2] = "1:00";
            TokensTable[ktokens][0, 3] = "1.0";
            TokensTable[ktokens][0, 4] = "FILE       *             *          IN        01/01/2000";
            

        }

        /// <summary>
        /// Adds a junction named DefOut with only its name filled, unless a junction with exactly
        /// that name already exists. It also adds a coordinate row for it at the centre of the
        /// extent in the first [MAP] row.
        /// </summary>
        public void CreateDefaultOutlet()
        {
            int kj = get_ktokens("[JUNCTIONS]");
            
            for(int i=0;i<TokensRow[kj];i++)
                if(TokensTable[kj][i,0].Equals("DefOut"))
                    return;

            // AddRows is called for one junction before the name is written at index
            // TokensRow[kj]. The other columns stay null, and Write prints them as blanks.
            AddRows(kj, 1);
            int kjrow = TokensRow[kj];
          
            TokensTable[kj][kjrow, 0] = "DefOut";
   
            TokensRow[kj]++;

            int km = get_ktokens("[MAP]");
            // Column 1 of the first [MAP] row is split on spaces into four numbers. X is the
            // average of the first and third, and Y of the second and fourth, so "0 0 1000 500"
            // gives 500 and 250.
            string map = TokensTable[km][0, 1];
            string[] ss=map.Split(new char[]{' '},StringSplitOptions.RemoveEmptyEntries);

            double dX=(Convert.ToDouble(ss[0], CultureInfo.InvariantCulture)+Convert.ToDouble(ss[2], CultureInfo.InvariantCulture))/2;
            double dY=(Convert.ToDouble(ss[1], CultureInfo.InvariantCulture)+Convert.ToDouble(ss[3], CultureInfo.InvariantCulture))/2;

            //enter coordinate for the default outlet
            int kc = get_ktokens("[COORDINATES]");
            // [COORDINATES] is rebuilt one row larger, so DefOut can go at a chosen index instead
            // of the end. The old table and descriptions are held in tableTmp and tableDescTmp for
            // copying.
            int numRows = TokensRow[kc] + 1;

            string[,] tableTmp = TokensTable[kc];
            TokensTable[kc] = new string[numRows, TokensCol[kc]];
            string[][] tableDescTmp = TokensTableDesc[kc];
            TokensTableDesc[kc] = new string[numRows][];

            if (TokensRow[kc] != 0)
            {

                // The new row goes at TokensRow[kj] - 1, the new junction's own row index. Rows
                // before it keep their index, and rows from it on move down one, taking copies of
                // their descriptions. Example: 3 junctions before the call and 5 coordinate rows.
                // DefOut takes row 3, old rows 0 to 2 stay, and old rows 3 and 4 move to 4 and 5.
                for (int i = 0; i < TokensRow[kc] + 1; i++)
                {
                    if (i < TokensRow[kj] - 1)
                    {
                        for (int j = 0; j < TokensCol[kc]; j++)
                            TokensTable[kc][i, j] = tableTmp[i, j];
                        // eval descripts
                        if (tableDescTmp != null && tableDescTmp[i] != null)
                        {
                            int n=tableDescTmp[i].Length;
                            TokensTableDesc[kc][i]=new string[n];
                            for (int k = 0; k < n; k++)
                                TokensTableDesc[kc][i][k] = tableDescTmp[i][k];
                        }
                    }
                    else if (i == TokensRow[kj] - 1)
                    {
                        TokensTable[kc][i, 0] = "DefOut";
                        // The invariant culture makes the decimal separator a dot whatever the
                        // machine's settings.
                        TokensTable[kc][i, 1] = dX.ToString(CultureInfo.InvariantCulture);
                        TokensTable[kc][i, 2] = dY.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        for (int j = 0; j < TokensCol[kc]; j++)
                            TokensTable[kc][i, j] = tableTmp[i - 1, j];
                        // eval descripts
                        if (tableDescTmp != null && tableDescTmp[i - 1] != null)
                        {
                            int n=tableDescTmp[i-1].Length;
                            TokensTableDesc[kc][i]=new string[n];
                            for (int k = 0; k < n; k++)
                                TokensTableDesc[kc][i][k] = tableDescTmp[i-1][k];
                        }
                    }
                }
            }
            else
            {
                // With no coordinate rows, DefOut becomes the only row.
                TokensTable[kc][0, 0] = "DefOut";
                TokensTable[kc][0, 1] = dX.ToString(CultureInfo.InvariantCulture);
                TokensTable[kc][0, 2] = dY.ToString(CultureInfo.InvariantCulture);
            }
            // The count is raised last because the loop above needs the old value.
            TokensRow[kc]++;

        }
        #endregion

        #endregion
    }
}
