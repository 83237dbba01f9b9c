/*
 * Builds the fixed two-row MAP table. The DIMENSIONS row holds X1 Y1 X2 Y2 joined by single
 * spaces, and the Units row names the unit code.
 */
using System.Globalization;
namespace EvnoMex
{
    public partial class SWMM5INP
    {
        private void pullMap()
        {
            int map = get_ktokens("[MAP]");
            TokensTable[map] = new string[2, 2];
            TokensRow[map] = 2;
            TokensCol[map] = 2;
            // Unit codes 0 to 3 index these names, so 2 gives Degrees.
            string[] units = new string[] { "Feet", "Meters", "Degrees", "None" };
            Map setting = new Map();
            pull_Map(ref setting);
            TokensTable[map][0, 0] = "DIMENSIONS";
            TokensTable[map][0, 1] = setting.X1.ToString(CultureInfo.InvariantCulture) + " " + setting.Y1.ToString(CultureInfo.InvariantCulture) + " " +
                setting.X2.ToString(CultureInfo.InvariantCulture) + " " + setting.Y2.ToString(CultureInfo.InvariantCulture);
            TokensTable[map][1, 0] = "Units";
            TokensTable[map][1, 1] = units[setting.Units];
            TokensTableDesc[map] = new string[2][];
        }
    }
}
