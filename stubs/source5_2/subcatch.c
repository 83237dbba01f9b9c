/* Stand-in for the native engine library "source5_2" that the C# class SWMM5INP calls.
   Group B: subcatchments and what hangs on them (subareas, infiltration, aquifers,
   groundwater, GWF, snowpacks, LID controls and usage, coverages, loadings). */
#include <stdlib.h>
#include <string.h>
#include "engine.h"

void check_subcatch(void)
{
}

EXPORT int NumberOfSubcatch(void)
{
    return nobjs(K_SUBCATCH);
}

EXPORT int NumAquifer(void)
{
    return nobjs(K_AQUIFER);
}

EXPORT int NumCoverage(void)
{
    return 0;
}

EXPORT int NumLoading(void)
{
    return 0;
}

EXPORT int NumGWF(void)
{
    return 0;
}

EXPORT int NumSnowpacks(void)
{
    return nobjs(K_SNOWPACK);
}

EXPORT int NumLIDControl(void)
{
    return nobjs(K_LID);
}

EXPORT int NumLIDUsage(void)
{
    return 0;
}

EXPORT int pull_Subcatch(Subcatch *ptr, int i)
{
    return 0;
}

EXPORT int pull_Aquifer(Aquifer *ptr, int i)
{
    return 0;
}

EXPORT int pull_GW(Groundwater *ptr, int i)
{
    return 0;
}

EXPORT int pull_Coverage(Coverage *ptr, int i)
{
    return 0;
}

EXPORT int pull_Loading(Loading *ptr, int i)
{
    return 0;
}

EXPORT int pull_GWF(GWF *ptr, int i)
{
    return 0;
}

EXPORT int pull_Snowpack(Snowpack *ptr, int i)
{
    return 0;
}

EXPORT int pull_LIDControl(LID_Control *ptr, int i)
{
    return 0;
}

EXPORT int pull_LIDUsage(LID_Usage *ptr, int i)
{
    return 0;
}

EXPORT char *pullAquiferID(int aqnum)
{
    return name_of(K_AQUIFER, aqnum);
}

EXPORT char *pullSubID(int subcatchnum)
{
    return name_of(K_SUBCATCH, subcatchnum);
}

EXPORT char *pullSnowpackID(int snownum)
{
    return name_of(K_SNOWPACK, snownum);
}

EXPORT char *pull_GWFExpr(int gwfnum)
{
    return NULL;
}

EXPORT char *pullLIDUFN(int LIDUnum)
{
    return NULL;
}

EXPORT char *pullLIDCID(int lidcnum)
{
    return name_of(K_LID, lidcnum);
}

EXPORT void exportSubSnowID(int i, char *buffer)
{
}

EXPORT void exportEvapPat(int i, char *buffer)
{
}
