/* Stand-in for the native engine library "source5_2" that the C# class SWMM5INP calls.
   The title and the [OPTIONS] section. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "engine.h"

/* The option keywords in the order of the C# SWMM_Options list: findOption returns these codes. */
static const char *const OptionNames[] = {
    "FLOW_UNITS", "INFILTRATION", "FLOW_ROUTING", "START_DATE", "START_TIME", "END_DATE",
    "END_TIME", "REPORT_START_DATE", "REPORT_START_TIME", "SWEEP_START", "SWEEP_END", "DRY_DAYS",
    "WET_STEP", "DRY_STEP", "ROUTING_STEP", "RULE_STEP", "REPORT_STEP", "ALLOW_PONDING",
    "INERTIAL_DAMPING", "SLOPE_WEIGHTING", "VARIABLE_STEP", "NORMAL_FLOW_LIMITED",
    "LENGTHENING_STEP", "MIN_SURFAREA", "COMPATIBILITY", "SKIP_STEADY_STATE", "TEMPDIR",
    "IGNORE_RAINFALL", "FORCE_MAIN_EQUATION", "LINK_OFFSETS", "MIN_SLOPE", "IGNORE_SNOWMELT",
    "IGNORE_GROUNDWATER", "IGNORE_ROUTING", "IGNORE_QUALITY", "MAX_TRIALS", "HEAD_TOLERANCE",
    "SYS_FLOW_TOL", "LAT_FLOW_TOL", "IGNORE_RDII", "MINIMUM_STEP", "THREADS",
    "SURCHARGE_METHOD", NULL
};
enum {
    O_FLOW_UNITS, O_INFILTRATION, O_FLOW_ROUTING, O_START_DATE, O_START_TIME, O_END_DATE,
    O_END_TIME, O_REPORT_START_DATE, O_REPORT_START_TIME, O_SWEEP_START, O_SWEEP_END,
    O_DRY_DAYS, O_WET_STEP, O_DRY_STEP, O_ROUTING_STEP, O_RULE_STEP, O_REPORT_STEP,
    O_ALLOW_PONDING, O_INERTIAL_DAMPING, O_SLOPE_WEIGHTING, O_VARIABLE_STEP,
    O_NORMAL_FLOW_LIMITED, O_LENGTHENING_STEP, O_MIN_SURFAREA, O_COMPATIBILITY,
    O_SKIP_STEADY_STATE, O_TEMPDIR, O_IGNORE_RAINFALL, O_FORCE_MAIN_EQUATION, O_LINK_OFFSETS,
    O_MIN_SLOPE, O_IGNORE_SNOWMELT, O_IGNORE_GROUNDWATER, O_IGNORE_ROUTING, O_IGNORE_QUALITY,
    O_MAX_TRIALS, O_HEAD_TOLERANCE, O_SYS_FLOW_TOL, O_LAT_FLOW_TOL, O_IGNORE_RDII,
    O_MINIMUM_STEP, O_THREADS, O_SURCHARGE_METHOD
};

/* The value lists of the options that take a keyword, in the order of the C# name lists. */
static const char *const FlowUnits[] = { "CFS", "GPM", "MGD", "CMS", "LPS", "MLD", NULL };
static const char *const Infiltration[] = { "HORTON", "MODIFIED_HORTON", "GREEN_AMPT",
    "MODIFIED_GREEN_AMPT", "CURVE_NUMBER", NULL };
static const char *const Damping[] = { "NONE", "PARTIAL", "FULL", NULL };
static const char *const FlowLimited[] = { "SLOPE", "FROUDE", "BOTH", NULL };
static const char *const Offsets[] = { "DEPTH", "ELEVATION", NULL };
static const char *const ForceMain[] = { "H-W", "D-W", NULL };
static const char *const Surcharge[] = { "EXTRAN", "SLOT", NULL };
static const char *const Compatibility[] = { "5", "3", "4", NULL };

/* The options whose value the C# takes as text (pullOptionStr order). */
static const int TextOptions[] = { O_FLOW_ROUTING, O_ALLOW_PONDING, O_SKIP_STEADY_STATE,
    O_SLOPE_WEIGHTING, O_IGNORE_RAINFALL, O_IGNORE_SNOWMELT, O_IGNORE_GROUNDWATER,
    O_IGNORE_ROUTING, O_IGNORE_QUALITY, O_IGNORE_RDII, O_TEMPDIR };

/* The options given as dates and times (exportOptionDateTimes order). */
static const int DateTimeOptions[] = { O_START_DATE, O_START_TIME, O_REPORT_START_DATE,
    O_REPORT_START_TIME, O_END_DATE, O_END_TIME };

/* The value of an option as written, or NULL when the file does not set it. */
static char *option_value(int code)
{
    char *value = NULL;
    for (int i = 0; i < nrows(S_OPTIONS); i++) {
        Row *r = row(S_OPTIONS, i);
        if (r->ntok >= 2 && keyword(r->tok[0], OptionNames) == code) value = r->tok[1];
    }
    return value;
}

/* A step in seconds, given as H:MM[:SS] or as a number of seconds; -1 when neither. */
static double step_seconds(const char *s)
{
    int h, m, sec;
    if (is_num(s)) return strtod(s, NULL);
    if (s && strchr(s, ':') && parse_time(s, &h, &m, &sec)) return h * 3600.0 + m * 60 + sec;
    return -1;
}

static int month_day(const char *s, int *month, int *day)
{
    char extra;
    return s && sscanf(s, "%d/%d%c", month, day, &extra) == 2 && *month >= 1 && *month <= 12 &&
           *day >= 1 && *day <= 31;
}

static int list_index(const char *value, const char *const list[])
{
    int k = keyword(value, list);
    return k < 0 ? 0 : k;
}

void check_options(void)
{
    for (int i = 0; i < nrows(S_OPTIONS); i++) {
        Row *r = row(S_OPTIONS, i);
        int code = check_key(r, 0, OptionNames), y, m, d;
        if (code < 0 || !need(r, 2)) continue;
        const char *v = r->tok[1];
        switch (code) {
        case O_FLOW_UNITS: check_key(r, 1, FlowUnits); break;
        case O_INFILTRATION: check_key(r, 1, Infiltration); break;
        case O_INERTIAL_DAMPING: check_key(r, 1, Damping); break;
        case O_NORMAL_FLOW_LIMITED: check_key(r, 1, FlowLimited); break;
        case O_LINK_OFFSETS: check_key(r, 1, Offsets); break;
        case O_FORCE_MAIN_EQUATION: check_key(r, 1, ForceMain); break;
        case O_SURCHARGE_METHOD: check_key(r, 1, Surcharge); break;
        case O_COMPATIBILITY: check_key(r, 1, Compatibility); break;
        case O_START_DATE: case O_END_DATE: case O_REPORT_START_DATE:
            if (!parse_date(v, &y, &m, &d)) report_error(E_NUMBER, r, "invalid date %s", v);
            break;
        case O_START_TIME: case O_END_TIME: case O_REPORT_START_TIME:
            if (!parse_time(v, &y, &m, &d)) report_error(E_NUMBER, r, "invalid time %s", v);
            break;
        case O_SWEEP_START: case O_SWEEP_END:
            if (!month_day(v, &m, &d)) report_error(E_NUMBER, r, "invalid date %s", v);
            break;
        case O_WET_STEP: case O_DRY_STEP: case O_ROUTING_STEP: case O_RULE_STEP: case O_REPORT_STEP:
            if (step_seconds(v) < 0) report_error(E_NUMBER, r, "invalid time step %s", v);
            break;
        case O_DRY_DAYS: case O_VARIABLE_STEP: case O_LENGTHENING_STEP: case O_MIN_SURFAREA:
        case O_MIN_SLOPE: case O_MAX_TRIALS: case O_HEAD_TOLERANCE: case O_SYS_FLOW_TOL:
        case O_LAT_FLOW_TOL: case O_MINIMUM_STEP: case O_THREADS:
            check_num(r, 1);
            break;
        }
    }
}

EXPORT char *pullTitle(char *buffer, int len)
{
    char title[3100] = "";
    for (int i = 0; i < 3; i++) {
        Row *r = row(S_TITLE, i);
        size_t n = strlen(title);
        snprintf(title + n, sizeof title - n, "%s/!/", r ? r->text : "");
    }
    put(buffer, len, title);
    return buffer;
}

EXPORT int findOption(int i)
{
    Row *r = row(S_OPTIONS, i);
    return r ? keyword(r->tok[0], OptionNames) : -1;
}

EXPORT int pull_Options(Options *o)
{
    int month, day;
    char *v;
    if ((v = option_value(O_FLOW_UNITS))) o->FlowUnits = list_index(v, FlowUnits);
    if ((v = option_value(O_INFILTRATION))) o->Infilration = list_index(v, Infiltration);
    if ((v = option_value(O_LINK_OFFSETS))) o->LinkOffsets = list_index(v, Offsets);
    if ((v = option_value(O_MIN_SLOPE))) o->MinSlope = strtod(v, NULL);
    if (month_day(option_value(O_SWEEP_START), &month, &day))
        o->SweepStartMonth = month, o->SweepStartDay = day;
    if (month_day(option_value(O_SWEEP_END), &month, &day))
        o->SweepEndMonth = month, o->SweepEndDay = day;
    if ((v = option_value(O_DRY_DAYS))) o->DryDays = strtod(v, NULL);
    if ((v = option_value(O_REPORT_STEP))) o->Report_Step = (int)step_seconds(v);
    if ((v = option_value(O_WET_STEP))) o->Wet_Step = (int)step_seconds(v);
    if ((v = option_value(O_DRY_STEP))) o->Dry_Step = (int)step_seconds(v);
    if ((v = option_value(O_ROUTING_STEP))) o->Route_Step = step_seconds(v);
    if ((v = option_value(O_INERTIAL_DAMPING))) o->InerDamp = list_index(v, Damping);
    if ((v = option_value(O_NORMAL_FLOW_LIMITED))) o->NormFlowLim = list_index(v, FlowLimited);
    if ((v = option_value(O_FORCE_MAIN_EQUATION))) o->ForceMainEq = list_index(v, ForceMain);
    if ((v = option_value(O_VARIABLE_STEP))) o->VariStep = strtod(v, NULL);
    if ((v = option_value(O_LENGTHENING_STEP))) o->LenStep = strtod(v, NULL);
    if ((v = option_value(O_MIN_SURFAREA))) o->MinSurfArea = strtod(v, NULL);
    if ((v = option_value(O_MAX_TRIALS))) o->Max_Trials = atoi(v);
    if ((v = option_value(O_HEAD_TOLERANCE))) o->HeadTol = strtod(v, NULL);
    if ((v = option_value(O_SYS_FLOW_TOL))) o->SysFlow = strtod(v, NULL);
    if ((v = option_value(O_LAT_FLOW_TOL))) o->LatFlow = strtod(v, NULL);
    if ((v = option_value(O_MINIMUM_STEP))) o->MinStep = strtod(v, NULL);
    if ((v = option_value(O_THREADS))) o->Threads = atoi(v);
    if ((v = option_value(O_COMPATIBILITY))) o->Compat = list_index(v, Compatibility);
    if ((v = option_value(O_RULE_STEP))) o->Rule_Step = (int)step_seconds(v);
    if ((v = option_value(O_SURCHARGE_METHOD))) o->SurchrgMthd = list_index(v, Surcharge);
    return 0;
}

EXPORT char *pullOptionStr(int opnum)
{
    char *v = opnum >= 0 && opnum < 11 ? option_value(TextOptions[opnum]) : NULL;
    return v ? v : "";
}

EXPORT void exportOptionDateTimes(int i, char *buffer)
{
    char *v = i >= 0 && i < 6 ? option_value(DateTimeOptions[i]) : NULL;
    char text[32] = "";
    int a, b, c;
    if (i % 2 == 0 && parse_date(v, &a, &b, &c))
        snprintf(text, sizeof text, "%02d/%02d/%04d", b, c, a);
    else if (i % 2 == 1 && parse_time(v, &a, &b, &c))
        snprintf(text, sizeof text, "%02d:%02d:%02d", a, b, c);
    put(buffer, i % 2 == 0 ? 12 : 9, text);
}
