/*
 * Flattens all time series into the TIMESERIES table with one row per step. A first pass reads
 * each series' settings, ID and file name and sums the step counts to size the table; a second
 * pass fills the rows in series order. A series with a file name gets FILE rows. Otherwise each
 * step is read with pull_TableData and written either as a calendar date and time or as elapsed
 * hours and minutes.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace EvnoMex
{
    public partial class SWMM5INP
    {
        private void pullTS()
        {
            int nTTS = NumTSeries();
            int tsG = get_ktokens("[TIMESERIES]");
            TimeSeries setting = new TimeSeries();
            setting.nsteps = 0;
            TimeSeries[] tsList = new TimeSeries[nTTS];
            string[] tsID = new string[nTTS];
            string[] tsFile = new string[nTTS];
            int noRow = 0;
            for (int i = 0; i < nTTS; i += 1)
            {
                pull_TS(ref setting, i);
                tsID[i] = Marshal.PtrToStringAnsi(pullTimeID(i, 0));
                tsFile[i] = Marshal.PtrToStringAnsi(pullTimeID(i, 1));
                tsList[i] = setting;
                // For example, series with 3 and 4 steps give 7 rows.
                noRow += setting.nsteps;
            }
            TokensTable[tsG] = new string[noRow, 4];
            TokensRow[tsG] = noRow;
            TokensCol[tsG] = 4;
            TokensTableDesc[tsG] = new string[noRow][];

            TableData points = new TableData();
            points.X = 0.0;
            points.Y = 0.0;
            int currentRow = 0;
            for (int j = 0; j < nTTS; j += 1)
            {
                for (int k = 0; k < tsList[j].nsteps; k += 1)
                {
                    TokensTable[tsG][currentRow, 0] = tsID[j];
                    // When the stored file name is not empty, every step row repeats FILE and the
                    // name and leaves the value column null.
                    if (!tsFile[j].Equals(""))
                    {
                        TokensTable[tsG][currentRow, 1] = "FILE";
                        TokensTable[tsG][currentRow, 2] = tsFile[j];
                    }
                    else
                    {
                        pull_TableData(ref points, j, k, currentRow, 1);
                        if (points.type == 0)
                        {
                            // For type 0, a date and a time are written with each part below 10
                            // zero-padded, so hour 5, minute 7 and second 0 give 05:07:00.
                            TokensTable[tsG][currentRow, 1] = (points.month < 10 ? "0" + points.month.ToString() : points.month.ToString()) + "/" +
                                (points.day < 10 ? "0" + points.day.ToString() : points.day.ToString()) + "/" + points.year.ToString();
                            TokensTable[tsG][currentRow, 2] = (points.hour < 10 ? "0" + points.hour.ToString() : points.hour.ToString()) + ":" +
                                (points.minute < 10 ? "0" + points.minute.ToString() : points.minute.ToString()) + ":" +
                                (points.seconds < 10 ? "0" + points.seconds.ToString() : points.seconds.ToString());
                        }
                        else
                        {
                            TokensTable[tsG][currentRow, 1] = "";
                            // Elapsed hours are counted from the series' lastDate with X in days:
                            // 0.0625 days gives h = 1.5, so hInt is 1 and m is 30, written as
                            // 1:30.
                            double h = (points.X - tsList[j].lastDate) * 24;
                            int hInt = (int)Math.Floor(h);
                            double m = (h % 1) * 60.0;
                            // Minutes that round to 60 are carried into the hour: h = 2.999 gives
                            // m of about 59.9, which is written as 3:00 rather than 2:60.
                            if (Math.Round(m) == 60.0)
                            {
                                m = 0;
                                hInt += 1;
                            }
                            // Minutes below 10 after rounding get a leading zero, so 5 minutes
                            // reads 1:05.
                            TokensTable[tsG][currentRow, 2] = hInt.ToString("F0", CultureInfo.InvariantCulture) + ":" + 
                                (Math.Round(m) < 10? "0": "") + m.ToString("F0", CultureInfo.InvariantCulture);
                        }
                        TokensTable[tsG][currentRow, 3] = points.Y.ToString("F3", CultureInfo.InvariantCulture);
                    }
                    currentRow += 1;
                }
            }

        }
    }
}
