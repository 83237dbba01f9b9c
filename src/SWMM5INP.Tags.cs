/*
 * Builds the TAGS table with one row per tag. Each row holds the three text fields that
 * pull_TagStr returns for field numbers 0, 1 and 2 of that tag index, read as ANSI strings.
 */
using System.Runtime.InteropServices;

namespace EvnoMex
{
    public partial class SWMM5INP
    {
        private void pullTags()
        {
            int nTags = NumTags();
            int tagG = get_ktokens("[TAGS]");
            TokensTable[tagG] = new string[nTags, 3];
            TokensRow[tagG] = nTags;
            TokensCol[tagG] = 3;
            TokensTableDesc[tagG] = new string[nTags][];
            for (int i = 0; i < nTags; i += 1)
            {
                TokensTable[tagG][i, 0] = Marshal.PtrToStringAnsi(pull_TagStr(i, 0));
                TokensTable[tagG][i, 1] = Marshal.PtrToStringAnsi(pull_TagStr(i, 1));
                TokensTable[tagG][i, 2] = Marshal.PtrToStringAnsi(pull_TagStr(i, 2));
            }
        }
    }
}
