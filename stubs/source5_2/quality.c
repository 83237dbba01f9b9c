/* Stand-in for the native engine library "source5_2" that the C# class SWMM5INP calls.
   Group D: pollutants, land uses, buildup, washoff, control rules, tags, labels, symbols
   and profiles. */
#include <stdlib.h>
#include <string.h>
#include "engine.h"

void check_quality(void)
{
}

EXPORT int NumTags(void)
{
    return 0;
}

EXPORT int NumPollutes(void)
{
    return nobjs(K_POLLUT);
}

EXPORT int NumLanduse(void)
{
    return nobjs(K_LANDUSE);
}

EXPORT int NumBuildUp(void)
{
    return 0;
}

EXPORT int NumWashOff(void)
{
    return 0;
}

EXPORT int NumLabel(void)
{
    return 0;
}

EXPORT int NumSymbols(void)
{
    return 0;
}

EXPORT int NumProfiles(void)
{
    return 0;
}

EXPORT int NumControls(void)
{
    return 0;
}

EXPORT char *pull_TagStr(int i, int val)
{
    return NULL;
}

EXPORT int pull_Pollute(Pollute *ptr, int i)
{
    return 0;
}

EXPORT int pull_LandUse(LandUse *ptr, int i)
{
    return 0;
}

EXPORT int pull_BuildUp(BuildUp *ptr, int i)
{
    return 0;
}

EXPORT int pull_WashOff(WashOff *ptr, int i)
{
    return 0;
}

EXPORT int pull_Label(Labels *ptr, int i)
{
    return 0;
}

EXPORT int pull_Symbol(Symbol *ptr, int i)
{
    return 0;
}

EXPORT int pull_Profile(Profile *ptr, int i)
{
    return 0;
}

EXPORT char *pull_Control(int i)
{
    return NULL;
}

EXPORT char *pullPolluteID(int pollutnum)
{
    return NULL;
}

EXPORT char *pullLandUseID(int lunum)
{
    return name_of(K_LANDUSE, lunum);
}

EXPORT char *pullProfileLinks(int profnum, int linknum)
{
    return NULL;
}

EXPORT char *pullLabelVals(int labnum, int type)
{
    return NULL;
}

EXPORT char *pullProfileID(int profnum)
{
    return NULL;
}
