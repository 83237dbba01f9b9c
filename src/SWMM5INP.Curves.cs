/*
 * Flattens all curves into the CURVES table with one row per curve point. A first pass reads each
 * curve's settings and ID and sums the point counts, because the table size must be known before
 * any point is written. A second pass reads the points with pull_TableData and fills the rows in
 * curve order.
 */
using System.Globalization;
using System.Runtime.InteropServices;
namespace EvnoMex
{
    public partial class SWMM5INP
    {
        private void pullCurves()
        {
            int nCurve = NumCurves();
            int curveG = get_ktokens("[CURVES]");
            Curve setting = new Curve();
            setting.type = 0; setting.nsteps = 0;
            string[] curveTypes = new string[] { "Storage", "Diversion", "Tidal", "Rating", "Controls", "Shape", "Weir", "Pump1", "Pump2", "Pump3", "Pump4" };
            Curve[] curveList = new Curve[nCurve];
            string[] curveID = new string[nCurve];
            int noRow = 0;
            for (int i = 0; i < nCurve; i += 1)
            {
                pull_Curve(ref setting, i);
                curveList[i] = setting;
                curveID[i] = Marshal.PtrToStringAnsi(pullCurveID(i));
                // For example, curves with 2, 3 and 0 points give 5 rows, and the curve with no
                // points adds none.
                noRow += setting.nsteps;
            }
            TokensTable[curveG] = new string[noRow, 4];
            TokensRow[curveG] = noRow;
            TokensCol[curveG] = 4;
            TokensTableDesc[curveG] = new string[noRow][];
            TableData points = new TableData();
            points.X = 0.0;
            points.Y = 0.0;
            int currentRow = 0;
            for (int j = 0; j < nCurve; j += 1)
            {
                for (int k = 0; k < curveList[j].nsteps; k += 1)
                {
                    pull_TableData(ref points, j, k, -1, 0);
                    TokensTable[curveG][currentRow, 0] = curveID[j];
                    // Only a curve's first point carries its type name from curveTypes, so type 0
                    // gives Storage.
                    TokensTable[curveG][currentRow, 1] = k == 0 ? curveTypes[curveList[j].type] : "";
                    // An X strictly between 0 and 1 loses its leading zero, so 0.25 becomes .25.
                    TokensTable[curveG][currentRow, 2] = (points.X > 0.0 && points.X < 1.0) ? points.X.ToString(CultureInfo.InvariantCulture).Substring(1): points.X.ToString(CultureInfo.InvariantCulture);
                    TokensTable[curveG][currentRow, 3] = points.Y.ToString(CultureInfo.InvariantCulture);
                    currentRow += 1;
                }
            }
        }
    }
}
