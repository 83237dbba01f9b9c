/* Stand-in for the native engine library "source5_2" that the C# class SWMM5INP calls.
   Group A: the title and the [OPTIONS] section. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "engine.h"

void check_options(void)
{
}

EXPORT char *pullTitle(char *buffer, int len)
{
    return NULL;
}

EXPORT int findOption(int i)
{
    return 0;
}

EXPORT int pull_Options(Options *ptr)
{
    return 0;
}

EXPORT char *pullOptionStr(int opnum)
{
    return NULL;
}

EXPORT void exportOptionDateTimes(int i, char *buffer)
{
}
