/* Stand-in for the native engine library "source5_2" that the C# class SWMM5INP calls.
   Files, evaporation, temperature, adjustments, rain gages,
   report, map, backdrop, events, time series and patterns. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "engine.h"

static const char *const FileModes[] = { "NO", "SCRATCH", "USE", "SAVE", NULL };
static const char *const FileKinds[] = { "RAINFALL", "RUNOFF", "HOTSTART", "RDII", "INFLOWS",
    "OUTFLOWS", NULL };
static const char *const EvapKeys[] = { "CONSTANT", "MONTHLY", "TIMESERIES", "TEMPERATURE",
    "FILE", "RECOVERY", "DRY_ONLY", NULL };
static const char *const TempKeys[] = { "TIMESERIES", "FILE", "WINDSPEED", "SNOWMELT", "ADC",
    NULL };
static const char *const AdcKeys[] = { "IMPERVIOUS", "PERVIOUS", NULL };
static const char *const WindKeys[] = { "MONTHLY", "FILE", NULL };
static const char *const AdjustKeys[] = { "TEMPERATURE", "EVAPORATION", "RAINFALL",
    "CONDUCTIVITY", "N-PERV", "DSTORE", "INFIL", NULL };
static const char *const RainTypes[] = { "INTENSITY", "VOLUME", "CUMULATIVE", NULL };
static const char *const RainSources[] = { "TIMESERIES", "FILE", NULL };
static const char *const RainUnits[] = { "IN", "MM", NULL };
static const char *const YesNo[] = { "YES", "NO", NULL };
static const char *const NoYes[] = { "NO", "YES", NULL };
/* the nine [REPORT] keywords findReport answers for, then the others a file may hold */
static const char *const ReportKeys[] = { "INPUT", "CONTINUITY", "FLOWSTATS", "CONTROLS",
    "SUBCATCHMENTS", "NODES", "LINKS", "NODESTATS", "AVERAGES", "DISABLED", "LID", NULL };
static const char *const MapKeys[] = { "DIMENSIONS", "UNITS", NULL };
static const char *const MapUnits[] = { "FEET", "METERS", "DEGREES", "NONE", NULL };
static const char *const BackdropKeys[] = { "FILE", "DIMENSIONS", "UNITS", "OFFSET", "SCALING",
    NULL };
static const char *const PatternTypes[] = { "MONTHLY", "DAILY", "HOURLY", "WEEKEND", NULL };

/* Time series points, grouped by series; built by check_settings for each file read. */
static TableData *Points;
static int *FirstPoint, *PointCount;

/* The last line of a section whose first item is keyword code `code`, or NULL. */
static Row *line_of(int section, const char *const keys[], int code)
{
    Row *found = NULL;
    for (int i = 0; i < nrows(section); i++)
        if (keyword(row(section, i)->tok[0], keys) == code) found = row(section, i);
    return found;
}

static int temp_code(Row *r)
{
    int k = keyword(r->tok[0], TempKeys);
    return k < 4 ? k : (k == 4 && r->ntok > 1 ? 4 + keyword(r->tok[1], AdcKeys) : -1);
}

static Row *temp_line(int code)
{
    Row *found = NULL;
    for (int i = 0; i < nrows(S_TEMPERATURE); i++)
        if (temp_code(row(S_TEMPERATURE, i)) == code) found = row(S_TEMPERATURE, i);
    return found;
}

/* Days since 12/30/1899. */
static double date_serial(int y, int m, int d)
{
    int a = (14 - m) / 12, yy = y + 4800 - a, mm = m + 12 * a - 3;
    return d + (153 * mm + 2) / 5 + 365.0 * yy + yy / 4 - yy / 100 + yy / 400 - 32045 - 2415019;
}

static void put_date(char *buf, int cap, const char *s)
{
    int y, m, d;
    char text[32];
    if (!parse_date(s, &y, &m, &d)) y = m = d = 0;
    snprintf(text, sizeof text, "%02d/%02d/%04d", m, d, y);
    put(buf, cap, text);
}

/* Walks the date/time/value items of a [TIMESERIES] line: stores its points in out, or
   without out reports what is wrong. Returns the number of points. */
static int ts_line(Row *r, TableData *out)
{
    int y = 0, m = 0, d = 0, dated = 0, count = 0;
    if (r->ntok > 1 && same(r->tok[1], "FILE")) {
        if (!out) need(r, 3);
        return 0;
    }
    for (int k = 1; k < r->ntok; k += 2) {
        int h, mi, s, yy, mm, dd;
        if (parse_date(r->tok[k], &yy, &mm, &dd)) y = yy, m = mm, d = dd, dated = 1, k++;
        if (k + 1 >= r->ntok) {
            if (!out) report_error(E_ITEMS, r, "too few items");
            break;
        }
        if (!out) {
            if (!parse_time(r->tok[k], &h, &mi, &s))
                report_error(E_NUMBER, r, "invalid time %s", r->tok[k]);
            check_num(r, k + 1);
        } else {
            TableData *p = &out[count];
            parse_time(r->tok[k], &h, &mi, &s);
            memset(p, 0, sizeof *p);
            p->type = !dated;   /* 0 a calendar point, 1 a time from lastDate */
            p->date = dated ? date_serial(y, m, d) : 0.0;
            p->X = p->date + (h * 3600.0 + mi * 60.0 + s) / 86400.0, p->Y = num(r, k + 1);
            if (dated) p->year = y, p->month = m, p->day = d;
            p->hour = h, p->minute = mi, p->seconds = s;
        }
        count++;
    }
    return count;
}

/* Checks the [TIMESERIES] lines and gathers the points of each series in file order. */
static void build_series(void)
{
    int ns = nobjs(K_TSERIES), nr = nrows(S_TIMESERIES), total = 0;
    int *of = calloc(nr + 1, sizeof(int)), *filled = calloc(ns + 1, sizeof(int));
    FirstPoint = keep(calloc(ns + 1, sizeof(int)));
    PointCount = keep(calloc(ns + 1, sizeof(int)));
    for (int i = 0; i < nr; i++) {
        of[i] = find(K_TSERIES, row(S_TIMESERIES, i)->tok[0]);
        PointCount[of[i]] += ts_line(row(S_TIMESERIES, i), NULL);
    }
    for (int s = 0; s < ns; s++) FirstPoint[s] = total, total += PointCount[s];
    Points = keep(calloc(total + 1, sizeof(TableData)));
    for (int i = 0; i < nr; i++)
        filled[of[i]] += ts_line(row(S_TIMESERIES, i), Points + FirstPoint[of[i]] + filled[of[i]]);
    free(of), free(filled);
}

/* The rows of pattern i in file order hold its factors, after the type keyword. */
static int pattern_factors(int i, int want, double *value)
{
    int n = 0;
    for (int j = 0; j < nrows(S_PATTERNS); j++) {
        Row *r = row(S_PATTERNS, j);
        if (find(K_PATTERN, r->tok[0]) != i) continue;
        for (int k = keyword(item(r, 1), PatternTypes) >= 0 ? 2 : 1; k < r->ntok; k++, n++)
            if (n == want) *value = num(r, k);
    }
    return n;
}

static void check_date(Row *r, int k)
{
    int y, m, d;
    if (k < r->ntok && !parse_date(r->tok[k], &y, &m, &d))
        report_error(E_NUMBER, r, "invalid date %s", r->tok[k]);
}

static void check_time(Row *r, int k)
{
    int h, m, s;
    if (k < r->ntok && !parse_time(r->tok[k], &h, &m, &s))
        report_error(E_NUMBER, r, "invalid time %s", r->tok[k]);
}

void check_settings(void)
{
    Row *r;
    for (int i = 0; (r = row(S_FILES, i)); i++)
        if (need(r, 3)) check_key(r, 0, FileModes), check_key(r, 1, FileKinds);
    for (int i = 0; (r = row(S_EVAPORATION, i)); i++) {
        static const int items[] = { 2, 13, 2, 1, 1, 2, 2 };
        int k = check_key(r, 0, EvapKeys);
        if (k < 0 || !need(r, items[k])) continue;
        if (k == 0 || k == 1 || k == 4) check_nums(r, 1, r->ntok);
        if (k == 2) check_ref(r, 1, K_TSERIES);
        if (k == 5) check_ref(r, 1, K_PATTERN);
        if (k == 6) check_key(r, 1, NoYes);
    }
    for (int i = 0; (r = row(S_TEMPERATURE, i)); i++) {
        int k = check_key(r, 0, TempKeys);
        if (k < 0 || !need(r, k == 3 ? 7 : 2)) continue;
        if (k == 0) check_ref(r, 1, K_TSERIES);
        if (k == 1) check_date(r, 2);
        if (k == 2 && check_key(r, 1, WindKeys) == 0 && need(r, 14)) check_nums(r, 2, r->ntok);
        if (k == 3) check_nums(r, 1, r->ntok);
        if (k == 4 && check_key(r, 1, AdcKeys) >= 0 && need(r, 12)) check_nums(r, 2, r->ntok);
    }
    for (int i = 0; (r = row(S_ADJUSTMENTS, i)); i++) {
        int k = check_key(r, 0, AdjustKeys);
        if (k >= 0 && k < 4 && need(r, 13)) check_nums(r, 1, r->ntok);
        if (k >= 4 && need(r, 3)) check_ref(r, 1, K_SUBCATCH), check_ref(r, 2, K_PATTERN);
    }
    for (int i = 0; (r = row(S_RAINGAGES, i)); i++) {
        if (!need(r, 6)) continue;
        check_key(r, 1, RainTypes);
        check_time(r, 2);
        check_num(r, 3);
        int k = check_key(r, 4, RainSources);
        if (k == 0) check_ref(r, 5, K_TSERIES);
        if (k == 1 && need(r, 8)) check_key(r, 7, RainUnits), check_date(r, 8);
    }
    for (int i = 0; (r = row(S_REPORT, i)); i++) {
        int k = check_key(r, 0, ReportKeys);
        if (k < 0 || !need(r, 2)) continue;
        if (k < 4 || k == 7 || k == 8 || k == 9) check_key(r, 1, YesNo);
        for (int j = 1; k >= 4 && k <= 6 && j < r->ntok; j++)
            if (!same(r->tok[j], "ALL") && !same(r->tok[j], "NONE"))
                check_ref(r, j, k == 4 ? K_SUBCATCH : k == 5 ? K_NODE : K_LINK);
        if (k == 10 && need(r, 4)) check_ref(r, 1, K_LID), check_ref(r, 2, K_SUBCATCH);
    }
    for (int i = 0; (r = row(S_MAP, i)); i++) {
        int k = check_key(r, 0, MapKeys);
        if (k == 0 && need(r, 5)) check_nums(r, 1, r->ntok);
        if (k == 1 && need(r, 2)) check_key(r, 1, MapUnits);
    }
    for (int i = 0; (r = row(S_BACKDROP, i)); i++) {
        int k = check_key(r, 0, BackdropKeys);
        if (k >= 0 && need(r, 2) && k != 0 && k != 2) check_nums(r, 1, r->ntok);
    }
    for (int i = 0; (r = row(S_EVENTS, i)); i++)
        if (need(r, 4)) check_date(r, 0), check_time(r, 1), check_date(r, 2), check_time(r, 3);
    for (int i = 0; (r = row(S_PATTERNS, i)); i++) {
        int first = def_row(K_PATTERN, find(K_PATTERN, r->tok[0])) == r;
        if (first && need(r, 2)) check_key(r, 1, PatternTypes);
        check_nums(r, keyword(item(r, 1), PatternTypes) >= 0 ? 2 : 1, r->ntok);
    }
    build_series();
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
    return nrows(S_EVENTS);
}

EXPORT int findEvap(int i)
{
    Row *r = row(S_EVAPORATION, i);
    return r ? keyword(r->tok[0], EvapKeys) : -1;
}

EXPORT double findEvapMonthly(int i)
{
    double v = 0.0;
    for (int j = 0; j < nrows(S_EVAPORATION); j++) {
        Row *r = row(S_EVAPORATION, j);
        int k = keyword(r->tok[0], EvapKeys);
        if ((k == 0 && i == 0) || k == 1) v = num(r, k == 0 ? 1 : i + 1);
    }
    return v;
}

/* The pan coefficients of the FILE line, as whole numbers (the C# takes an int). */
EXPORT int findEvapFile(int i)
{
    Row *r = line_of(S_EVAPORATION, EvapKeys, 4);
    return r ? (int)num(r, i + 1) : 0;
}

EXPORT int findTemp(int i)
{
    Row *r = row(S_TEMPERATURE, i);
    return r ? temp_code(r) : -1;
}

EXPORT int findReport(int i)
{
    int state = -2, count = 0;
    for (int j = 0; j < nrows(S_REPORT); j++) {
        Row *r = row(S_REPORT, j);
        if (keyword(r->tok[0], ReportKeys) != i) continue;
        if (i < 4 || i > 6) state = keyword(item(r, 1), YesNo);
        for (int k = 1; i >= 4 && i <= 6 && k < r->ntok; k++)
            if (same(r->tok[k], "ALL")) state = 0;
            else if (same(r->tok[k], "NONE")) state = -1;
            else count++;
    }
    return count ? count : state;
}

EXPORT double pull_TempAws(int i)
{
    Row *r = temp_line(2);
    return r && keyword(item(r, 1), WindKeys) == 0 ? num(r, i + 2) : 0.0;
}

EXPORT double pull_TempAdc(int i, int j)
{
    Row *r = temp_line(4 + i);
    return r ? num(r, j + 2) : 0.0;
}

/* Code of the i-th monthly line (the first four keywords). */
EXPORT int findAdjust(int i)
{
    for (int j = 0, n = 0; j < nrows(S_ADJUSTMENTS); j++) {
        int k = keyword(row(S_ADJUSTMENTS, j)->tok[0], AdjustKeys);
        if (k >= 0 && k < 4 && n++ == i) return k;
    }
    return -1;
}

EXPORT double pullAdjustValue(int i, int type)
{
    Row *r = line_of(S_ADJUSTMENTS, AdjustKeys, type);
    return r ? num(r, i + 1) : 0.0;
}

EXPORT int pull_Raingage(Raingage *ptr, int i)
{
    Row *r = def_row(K_GAGE, i);
    int h, m, s;
    if (!r) return 1;
    parse_time(item(r, 2), &h, &m, &s);
    ptr->rainType = keyword(item(r, 1), RainTypes);
    ptr->rainInterval = h * 3600 + m * 60 + s;
    ptr->snowFactor = num(r, 3);
    ptr->tSeries = keyword(item(r, 4), RainSources) == 0 ? find(K_TSERIES, item(r, 5)) : -1;
    ptr->rainUnits = keyword(item(r, 4), RainSources) == 1 ? keyword(item(r, 7), RainUnits) : 0;
    return 0;
}

EXPORT int pull_Map(Map *ptr)
{
    Row *d = line_of(S_MAP, MapKeys, 0), *u = line_of(S_MAP, MapKeys, 1);
    ptr->X1 = d ? num(d, 1) : 0.0, ptr->Y1 = d ? num(d, 2) : 0.0;
    ptr->X2 = d ? num(d, 3) : 0.0, ptr->Y2 = d ? num(d, 4) : 0.0;
    ptr->Units = u && keyword(item(u, 1), MapUnits) > 0 ? keyword(item(u, 1), MapUnits) : 0;
    return 0;
}

EXPORT int pull_TS(TimeSeries *ptr, int i)
{
    if (i < 0 || i >= nobjs(K_TSERIES)) return 1;
    ptr->nsteps = same(item(def_row(K_TSERIES, i), 1), "FILE") ? 1 : PointCount[i];
    ptr->lastDate = 0.0;   /* points without a date count their time from here */
    return 0;
}

EXPORT int pull_TableData(TableData *ptr, int i, int j, int k, int type)
{
    if (type == 0) return curve_point(ptr, i, j);
    if (i < 0 || i >= nobjs(K_TSERIES) || j < 0 || j >= PointCount[i]) return 1;
    *ptr = Points[FirstPoint[i] + j];
    return 0;
}

EXPORT int pull_Evap(Evaporation *ptr)
{
    Row *ts = line_of(S_EVAPORATION, EvapKeys, 2), *rec = line_of(S_EVAPORATION, EvapKeys, 5),
        *dry = line_of(S_EVAPORATION, EvapKeys, 6);
    ptr->tseries = ts ? find(K_TSERIES, item(ts, 1)) : -1;
    ptr->dryonly = dry && keyword(item(dry, 1), NoYes) == 1;
    ptr->recoverypat = rec ? find(K_PATTERN, item(rec, 1)) : -1;
    return 0;
}

EXPORT int pull_Temp(Temperature *ptr)
{
    Row *ts = temp_line(0), *wind = temp_line(2), *snow = temp_line(3);
    ptr->tseries = ts ? find(K_TSERIES, item(ts, 1)) : -1;
    ptr->tfile = temp_line(1) != NULL;
    ptr->windtype = wind && keyword(item(wind, 1), WindKeys) == 1;
    ptr->snotmp = snow ? num(snow, 1) : 0.0, ptr->tipm = snow ? num(snow, 2) : 0.0;
    ptr->rnm = snow ? num(snow, 3) : 0.0, ptr->elev = snow ? num(snow, 4) : 0.0;
    ptr->anglat = snow ? num(snow, 5) : 0.0, ptr->dtlong = snow ? num(snow, 6) : 0.0;
    return 0;
}

EXPORT int pull_Pattern(Pattern *ptr, int i)
{
    Row *r = def_row(K_PATTERN, i);
    if (!r) return 1;
    ptr->type = keyword(item(r, 1), PatternTypes) > 0 ? keyword(item(r, 1), PatternTypes) : 0;
    return 0;
}

EXPORT int pull_Files(FileData *ptr)
{
    int *mode[] = { &ptr->modeRF, &ptr->modeRO, &ptr->modeHS, &ptr->modeRD, &ptr->modeIF,
        &ptr->modeOF };
    for (int k = 0; k < 6; k++) {
        Row *r = NULL;
        for (int i = 0; i < nrows(S_FILES); i++)
            if (keyword(item(row(S_FILES, i), 1), FileKinds) == k) r = row(S_FILES, i);
        *mode[k] = r ? keyword(r->tok[0], FileModes) : -1;
    }
    return 0;
}

EXPORT char *pull_Event(char *buffer, int len, int i, int j)
{
    Row *r = row(S_EVENTS, i);
    char text[32];
    int h, m, s;
    if (!r || j < 0 || j > 3) return NULL;
    if (j % 2 == 0) put_date(buffer, len, item(r, j));
    else {
        parse_time(item(r, j), &h, &m, &s);
        snprintf(text, sizeof text, "%02d:%02d:%02d", h, m, s);
        put(buffer, len, text);
    }
    return buffer;
}

EXPORT int pull_BackDrop(Backdrop *ptr)
{
    Row *d = line_of(S_BACKDROP, BackdropKeys, 1);
    ptr->dim1 = d ? num(d, 1) : 0.0, ptr->dim2 = d ? num(d, 2) : 0.0;
    ptr->dim3 = d ? num(d, 3) : 0.0, ptr->dim4 = d ? num(d, 4) : 0.0;
    return 0;
}

EXPORT char *pullTimeID(int timenum, int type)
{
    Row *r = def_row(K_TSERIES, timenum);
    if (!r) return NULL;
    if (type == 0) return r->tok[0];
    return same(item(r, 1), "FILE") && r->ntok > 2 ? r->tok[2] : "";
}

EXPORT char *pullBackdropFile(void)
{
    Row *f = line_of(S_BACKDROP, BackdropKeys, 0);
    return f && f->ntok > 1 ? unquote(f->tok[1]) : "";
}

EXPORT char *pullPatternID(int patternnum)
{
    return name_of(K_PATTERN, patternnum);
}

/* The objectNum-th ID listed on the SUBCATCHMENTS (0), NODES (1) or LINKS (2) lines. */
EXPORT char *pullReportObjectID(int objectNum, int ReportType)
{
    static const int kinds[] = { K_SUBCATCH, K_NODE, K_LINK };
    if (ReportType < 0 || ReportType > 2) return NULL;
    for (int j = 0, n = 0; j < nrows(S_REPORT); j++) {
        Row *r = row(S_REPORT, j);
        if (keyword(r->tok[0], ReportKeys) != 4 + ReportType) continue;
        for (int k = 1; k < r->ntok; k++) {
            if (same(r->tok[k], "ALL") || same(r->tok[k], "NONE") || n++ != objectNum) continue;
            int o = find(kinds[ReportType], r->tok[k]);
            return o >= 0 ? name_of(kinds[ReportType], o) : r->tok[k];
        }
    }
    return NULL;
}

/* Strings of gage i: 0 name, 1 file name, 2 source keyword, 3 station. */
EXPORT char *pullGageStr(int gagenum, int type)
{
    Row *r = def_row(K_GAGE, gagenum);
    int src = r ? keyword(item(r, 4), RainSources) : -1;
    if (!r) return NULL;
    if (type == 0) return r->tok[0];
    if (type == 2) return src >= 0 ? (char *)RainSources[src] : "";
    if ((type == 1 || type == 3) && src == 1 && item(r, type == 1 ? 5 : 6))
        return item(r, type == 1 ? 5 : 6);
    return "";
}

EXPORT char *pullTempFn(void)
{
    Row *r = temp_line(1);
    return r && r->ntok > 1 ? r->tok[1] : "";
}

EXPORT double pull_PatternVals(int i, int j)
{
    double v = 1.0;   /* a factor the file leaves out changes nothing */
    pattern_factors(i, j, &v);
    return v;
}

EXPORT void exportRainDateTimes(int i, char *buffer)
{
    Row *r = def_row(K_GAGE, i);
    char *date = r && keyword(item(r, 4), RainSources) == 1 ? item(r, 8) : NULL;
    if (date) put_date(buffer, 12, date);
    else put(buffer, 12, "01/01/0000");
}

EXPORT void exportFileNames(int i, char *buffer)
{
    Row *f = NULL;
    for (int j = 0; j < nrows(S_FILES); j++)
        if (keyword(item(row(S_FILES, j), 1), FileKinds) == i) f = row(S_FILES, j);
    put(buffer, 260, f && f->ntok > 2 ? unquote(f->tok[2]) : "");
}
