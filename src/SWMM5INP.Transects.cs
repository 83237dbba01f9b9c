/*
 * Writes the TRANSECTS section as text lines, each stored as a table row in a single column. For
 * every transect it emits an NC roughness line, an X1 line and GR lines of elevation-station
 * pairs. The lines are gathered in a list first because their count is only known at the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EvnoMex
{
    public partial class SWMM5INP
    {
        private void pullTransects()
        {
            int noTrans = NumTransects();
            int transGroup = get_ktokens("[TRANSECTS]");
            Transect setting = new Transect();
            string transID = "";
            // A zero roughness would be written as .0 by the format used below.
            setting.nleft = 0.0; setting.nright = 0.0; setting.nchannel = 0.0; setting.nstat = 0;
            setting.xleftbank = 0.0; setting.xrightbank = 0.0; setting.xfactor = 0.0; setting.yfactor = 0.0;
            List<string> transectLines = new List<string>();
            // NumTransects() is a count, so the indices run 0 through noTrans - 1.
            for (int i = 0; i < noTrans; i += 1)
            {
                pull_Transect(ref setting, i);
                transID = Marshal.PtrToStringAnsi(pullTransectID(i));
                // Each roughness is written without a leading zero, so "0.015" becomes ".015".
                transectLines.Add("NC " + setting.nleft.ToString("#.0##########", CultureInfo.InvariantCulture) + "     " +
                    setting.nright.ToString("#.0##########", CultureInfo.InvariantCulture) + "     " + setting.nchannel.ToString("#.0##########", CultureInfo.InvariantCulture));
                // The X1 line carries the ID, the station count, the two bank stations, three
                // fixed 0.0 fields and the two factors.
                transectLines.Add("X1" + " " + transID + "         " + setting.nstat.ToString() + "        " +
                    setting.xleftbank.ToString("0.00", CultureInfo.InvariantCulture) + "   " + setting.xrightbank.ToString("0.00", CultureInfo.InvariantCulture) +
                    "   0.0   0.0   0.0   " + setting.xfactor.ToString("0.0", CultureInfo.InvariantCulture) + "   " + setting.yfactor.ToString("0.0", CultureInfo.InvariantCulture));
                string gr = "GR ";
                for (int j = 0; j < setting.nstat; j += 1)
                {
                    // A new GR line starts at j = 5, 10 and so on, so 12 stations give GR lines of
                    // 5, 5 and 2 pairs.
                    if (j % 5 == 0 && j != 0)
                    {
                        transectLines.Add(gr.Trim());
                        gr = "GR ";
                    }
                    // Each pair takes field 0 of transElevationStation first and field 1 second.
                    gr += transElevationStation(i, j, 0).ToString("0.00", CultureInfo.InvariantCulture) + "    " + 
                        transElevationStation(i, j, 1).ToString("0.00", CultureInfo.InvariantCulture) + "    ";
                }
                // Trim drops the trailing spaces, and with no stations this still adds a bare GR
                // line.
                transectLines.Add(gr.Trim());
            }
            string[] lines = transectLines.ToArray();
            TokensTable[transGroup] = new string[lines.Length, 1];
            TokensRow[transGroup] = lines.Length;
            TokensCol[transGroup] = 1;
            TokensTableDesc[transGroup] = new string[lines.Length][];
            for (int i1 = 0; i1 < lines.Length; i1 += 1)
            {
                TokensTable[transGroup][i1, 0] = lines[i1];
            }
            transectLines = null;
        }
    }
}
