using System.Globalization;
using System.Runtime.InteropServices;
namespace EvnoMex
{
    public partial class SWMM5INP
    {
        /// <summary>
        /// Writes one row per polygon vertex: the owner ID, then X and Y in the invariant culture.
        /// </summary>
        private void pullPolygons()
        {
            int nPolys = NumPolygons();
            int polyG = get_ktokens("[Polygons]");
            TokensTable[polyG] = new string[nPolys, 3];
            TokensRow[polyG] = nPolys;
            TokensCol[polyG] = 3;
            TokensTableDesc[polyG] = new string[nPolys][];
            for (int i = 0; i < nPolys; i += 1)
            {
                TokensTable[polyG][i, 0] = Marshal.PtrToStringAnsi(IDPoly(i));
                TokensTable[polyG][i, 1] = xPoly(i).ToString(CultureInfo.InvariantCulture);
                TokensTable[polyG][i, 2] = yPoly(i).ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
