/* Stand-in for the native engine library "source5_2" that the C# class SWMM5INP calls.
   Group A: files, evaporation, temperature, adjustments, rain gages,
   report, map, backdrop, events, time series and patterns. */
#include <stdlib.h>
#include <string.h>
#include "engine.h"

void check_settings(void)
{
}

EXPORT int NumRaingages(void)
{
    return nobjs(K_GAGE);
}

EXPORT int NumTSeries(void)
{
    return nobjs(K_TSERIES);
}

EXPORT int NumPattern(void)
{
    return nobjs(K_PATTERN);
}

EXPORT int NumEvent(void)
{
    return 0;
}

EXPORT int findEvap(int i)
{
    return 0;
}

EXPORT double findEvapMonthly(int i)
{
    return 0.0;
}

EXPORT int findEvapFile(int i)
{
    return 0;
}

EXPORT int findTemp(int i)
{
    return 0;
}

EXPORT int findReport(int i)
{
    return 0;
}

EXPORT double pull_TempAws(int i)
{
    return 0.0;
}

EXPORT double pull_TempAdc(int i, int j)
{
    return 0.0;
}

EXPORT int findAdjust(int i)
{
    return 0;
}

EXPORT double pullAdjustValue(int i, int type)
{
    return 0.0;
}

EXPORT int pull_Raingage(Raingage *ptr, int i)
{
    return 0;
}

EXPORT int pull_Map(Map *ptr)
{
    return 0;
}

EXPORT int pull_TS(TimeSeries *ptr, int i)
{
    return 0;
}

EXPORT int pull_TableData(TableData *ptr, int i, int j, int k, int type)
{
    return 0;
}

EXPORT int pull_Evap(Evaporation *ptr)
{
    return 0;
}

EXPORT int pull_Temp(Temperature *ptr)
{
    return 0;
}

EXPORT int pull_Pattern(Pattern *ptr, int i)
{
    return 0;
}

EXPORT int pull_Files(FileData *ptr)
{
    return 0;
}

EXPORT char *pull_Event(char *buffer, int len, int i, int j)
{
    return NULL;
}

EXPORT int pull_BackDrop(Backdrop *ptr)
{
    return 0;
}

EXPORT char *pullTimeID(int timenum, int type)
{
    return NULL;
}

EXPORT char *pullBackdropFile(void)
{
    return NULL;
}

EXPORT char *pullPatternID(int patternnum)
{
    return name_of(K_PATTERN, patternnum);
}

EXPORT char *pullReportObjectID(int objectNum, int ReportType)
{
    return NULL;
}

EXPORT char *pullGageStr(int gagenum, int type)
{
    return NULL;
}

EXPORT char *pullTempFn(void)
{
    return NULL;
}

EXPORT double pull_PatternVals(int i, int j)
{
    return 0.0;
}

EXPORT void exportRainDateTimes(int i, char *buffer)
{
}

EXPORT void exportFileNames(int i, char *buffer)
{
}
