/* Stand-in for the native engine library "source5_2" that the C# class SWMM5INP calls: the
   reader. It splits the input file into sections, items and description lines, numbers the
   objects the file defines, writes the error report and answers the lifecycle, version and
   description exports. */
#include <ctype.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "engine.h"

static const char *const SectionNames[] = {
    "TITLE", "OPTIONS", "FILES", "RAINGAGES", "TEMPERATURE", "EVAPORATION", "SUBCATCHMENTS",
    "SUBAREAS", "INFILTRATION", "AQUIFERS", "GROUNDWATER", "SNOWPACKS", "JUNCTIONS", "OUTFALLS",
    "STORAGE", "DIVIDERS", "CONDUITS", "PUMPS", "ORIFICES", "WEIRS", "OUTLETS", "XSECTIONS",
    "TRANSECTS", "LOSSES", "CONTROLS", "POLLUTANTS", "LANDUSES", "BUILDUP", "WASHOFF",
    "COVERAGES", "INFLOWS", "DWF", "PATTERNS", "RDII", "HYDROGRAPHS", "LOADINGS", "TREATMENT",
    "CURVES", "TIMESERIES", "REPORT", "COORDINATES", "VERTICES", "POLYGONS", "LABELS",
    "SYMBOLS", "BACKDROP", "TAGS", "PROFILES", "MAP", "LID_CONTROLS", "LID_USAGE", "GWF",
    "ADJUSTMENTS", "EVENTS", NULL
};

typedef struct { int n, cap; int *at; } List;

static Row   *Rows;
static int    NRows, CapRows;
static List   SectionRows[NSECTIONS];
static List   Objects[NKINDS];     /* row of each object's first defining line */
static int   *ObjType[NKINDS], *ObjSub[NKINDS];
static List   Described;           /* rows that have description lines */
static void **Kept;
static int    NKept, CapKept;
static FILE  *Report;
static int    Errors;

static void add(List *l, int v)
{
    if (l->n == l->cap) {
        l->cap = l->cap ? 2 * l->cap : 16;
        l->at = realloc(l->at, l->cap * sizeof(int));
    }
    l->at[l->n++] = v;
}

void *keep(void *p)
{
    if (NKept == CapKept) {
        CapKept = CapKept ? 2 * CapKept : 256;
        Kept = realloc(Kept, CapKept * sizeof(void *));
    }
    return Kept[NKept++] = p;
}

char *keep_str(const char *s)
{
    return keep(strcpy(malloc(strlen(s) + 1), s));
}

int same(const char *a, const char *b)
{
    if (!a || !b) return 0;
    while (*a && tolower((unsigned char)*a) == tolower((unsigned char)*b)) a++, b++;
    return *a == 0 && *b == 0;
}

int is_num(const char *s)
{
    char *end;
    if (!s || !*s) return 0;
    strtod(s, &end);
    return *end == 0;
}

double num(Row *r, int k)
{
    return k < r->ntok ? strtod(r->tok[k], NULL) : 0.0;
}

char *item(Row *r, int k)
{
    return r && k < r->ntok ? r->tok[k] : NULL;
}

char *rest(Row *r, int k)
{
    char *p = r->text;
    for (int j = 0; j < k && j < r->ntok; j++) {
        while (*p == ' ' || *p == '\t') p++;
        p += strlen(r->tok[j]);
    }
    while (*p == ' ' || *p == '\t') p++;
    return p;
}

int keyword(const char *s, const char *const list[])
{
    for (int i = 0; s && list[i]; i++)
        if (same(s, list[i])) return i;
    return -1;
}

char *unquote(const char *s)
{
    size_t n = strlen(s);
    if (n >= 2 && s[0] == '"' && s[n - 1] == '"') {
        char *u = keep(malloc(n - 1));
        memcpy(u, s + 1, n - 2);
        u[n - 2] = 0;
        return u;
    }
    return (char *)s;
}

void put(char *buf, int cap, const char *s)
{
    if (!buf || cap <= 0) return;
    snprintf(buf, cap, "%s", s ? s : "");
}

int parse_date(const char *s, int *y, int *m, int *d)
{
    char extra;
    return s && sscanf(s, "%d/%d/%d%c", m, d, y, &extra) == 3 && *m >= 1 && *m <= 12 &&
           *d >= 1 && *d <= 31;
}

int parse_time(const char *s, int *h, int *mi, int *sec)
{
    char extra;
    *h = *mi = *sec = 0;
    if (!s) return 0;
    if (strchr(s, ':'))
        return sscanf(s, "%d:%d:%d%c", h, mi, sec, &extra) >= 2 && sscanf(s, "%d:%d:%d%c", h, mi, sec, &extra) <= 3;
    if (!is_num(s)) return 0;
    long t = (long)(strtod(s, NULL) * 3600.0 + 0.5);
    *h = (int)(t / 3600), *mi = (int)(t % 3600 / 60), *sec = (int)(t % 60);
    return 1;
}

int nrows(int section)
{
    return section >= 0 && section < NSECTIONS ? SectionRows[section].n : 0;
}

Row *row(int section, int i)
{
    return i >= 0 && i < nrows(section) ? &Rows[SectionRows[section].at[i]] : NULL;
}

int nobjs(int kind)
{
    return Objects[kind].n;
}

Row *def_row(int kind, int i)
{
    return i >= 0 && i < Objects[kind].n ? &Rows[Objects[kind].at[i]] : NULL;
}

char *name_of(int kind, int i)
{
    Row *r = def_row(kind, i);
    if (!r) return NULL;
    return kind == K_TRANSECT ? r->tok[1] : r->tok[0];
}

int find(int kind, const char *name)
{
    if (!name) return -1;
    name = unquote(name);
    for (int i = 0; i < Objects[kind].n; i++)
        if (same(unquote(name_of(kind, i)), name)) return i;
    return -1;
}

int obj_type(int kind, int i)
{
    return ObjType[kind] && i >= 0 && i < Objects[kind].n ? ObjType[kind][i] : 0;
}

int obj_sub(int kind, int i)
{
    return ObjSub[kind] && i >= 0 && i < Objects[kind].n ? ObjSub[kind][i] : i;
}

int obj_by_sub(int kind, int type, int sub)
{
    for (int i = 0; i < Objects[kind].n; i++)
        if (obj_type(kind, i) == type && obj_sub(kind, i) == sub) return i;
    return -1;
}

void report_error(int code, Row *r, const char *fmt, ...)
{
    va_list ap;
    Errors++;
    if (!Report) return;
    fprintf(Report, "  ERROR %03d: ", code);
    va_start(ap, fmt);
    vfprintf(Report, fmt, ap);
    va_end(ap);
    if (r) fprintf(Report, " at line [%s] %s", SectionNames[r->section], r->text);
    fputc('\n', Report);
}

int need(Row *r, int n)
{
    if (r->ntok >= n) return 1;
    report_error(E_ITEMS, r, "too few items");
    return 0;
}

int check_num(Row *r, int k)
{
    if (k >= r->ntok || is_num(r->tok[k])) return 1;
    report_error(E_NUMBER, r, "invalid number %s", r->tok[k]);
    return 0;
}

void check_nums(Row *r, int from, int to)
{
    for (int k = from; k < to; k++) check_num(r, k);
}

int check_ref(Row *r, int k, int kind)
{
    static const char *const what[] = { "rain gage", "subcatchment", "node", "link", "pollutant",
        "land use", "curve", "time series", "time pattern", "transect", "aquifer", "snowpack",
        "unit hydrograph", "LID control" };
    int i = k < r->ntok ? find(kind, r->tok[k]) : -1;
    if (i < 0) report_error(E_NAME, r, "undefined %s %s", what[kind], k < r->ntok ? r->tok[k] : "");
    return i;
}

int check_key(Row *r, int k, const char *const list[])
{
    int i = k < r->ntok ? keyword(r->tok[k], list) : -1;
    if (i < 0) report_error(E_KEYWORD, r, "invalid keyword %s", k < r->ntok ? r->tok[k] : "");
    return i;
}

/* Splits a line into items: blanks and tabs separate them, a double-quoted item keeps its
   blanks and its quotes, a ';' outside quotes starts a comment. */
static void split(Row *r, char *line)
{
    char *p = line, *items[256];
    int n = 0;
    while (*p) {
        while (*p == ' ' || *p == '\t') p++;
        if (!*p || *p == ';') break;
        char *start = p;
        if (*p == '"') {
            p++;
            while (*p && *p != '"') p++;
            if (*p) p++;
        }
        while (*p && *p != ' ' && *p != '\t' && *p != ';') {
            if (*p == '"') { p++; while (*p && *p != '"') p++; if (*p) p++; }
            else p++;
        }
        if (n < 256) {
            size_t len = p - start;
            items[n] = keep(malloc(len + 1));
            memcpy(items[n], start, len);
            items[n++][len] = 0;
        }
    }
    r->ntok = n;
    r->tok = keep(malloc((n ? n : 1) * sizeof(char *)));
    memcpy(r->tok, items, n * sizeof(char *));
    /* the text is the line up to its comment */
    int quoted = 0;
    for (p = line; *p && (quoted || *p != ';'); p++)
        if (*p == '"') quoted = !quoted;
    while (p > line && isspace((unsigned char)p[-1])) p--;
    r->text = keep(malloc(p - line + 1));
    memcpy(r->text, line, p - line);
    r->text[p - line] = 0;
}

static void clear_model(void)
{
    for (int i = 0; i < NKept; i++) free(Kept[i]);
    free(Kept);
    Kept = NULL, NKept = CapKept = 0;
    free(Rows);
    Rows = NULL, NRows = CapRows = 0;
    for (int s = 0; s < NSECTIONS; s++) free(SectionRows[s].at), SectionRows[s] = (List){ 0 };
    for (int k = 0; k < NKINDS; k++) {
        free(Objects[k].at), Objects[k] = (List){ 0 };
        free(ObjType[k]), free(ObjSub[k]);
        ObjType[k] = ObjSub[k] = NULL;
    }
    free(Described.at), Described = (List){ 0 };
}

/* Numbers the objects in file order; nodes and links also by type. */
static void register_objects(void)
{
    static const int node_sections[] = { S_JUNCTIONS, S_OUTFALLS, S_STORAGE, S_DIVIDERS };
    static const int link_sections[] = { S_CONDUITS, S_PUMPS, S_ORIFICES, S_WEIRS, S_OUTLETS };
    static const int simple[][2] = {
        { K_GAGE, S_RAINGAGES }, { K_SUBCATCH, S_SUBCATCHMENTS }, { K_POLLUT, S_POLLUTANTS },
        { K_LANDUSE, S_LANDUSES }, { K_CURVE, S_CURVES }, { K_TSERIES, S_TIMESERIES },
        { K_PATTERN, S_PATTERNS }, { K_AQUIFER, S_AQUIFERS }, { K_SNOWPACK, S_SNOWPACKS },
        { K_UNITHYD, S_HYDROGRAPHS }, { K_LID, S_LID_CONTROLS } };
    int count[NKINDS][5] = { { 0 } };
    for (int k = 0; k < NKINDS; k++) {
        ObjType[k] = calloc(NRows + 1, sizeof(int));
        ObjSub[k] = calloc(NRows + 1, sizeof(int));
    }
    for (int i = 0; i < NRows; i++) {
        Row *r = &Rows[i];
        int kind = -1, type = 0;
        const char *name = r->ntok ? r->tok[0] : NULL;
        for (int t = 0; t < 4; t++)
            if (r->section == node_sections[t]) kind = K_NODE, type = t;
        for (int t = 0; t < 5; t++)
            if (r->section == link_sections[t]) kind = K_LINK, type = t;
        for (int t = 0; t < (int)(sizeof simple / sizeof simple[0]); t++)
            if (r->section == simple[t][1]) kind = simple[t][0];
        if (r->section == S_TRANSECTS) {
            if (r->ntok < 2 || !same(r->tok[0], "X1")) continue;
            kind = K_TRANSECT, name = r->tok[1];
        }
        if (kind < 0 || !name || find(kind, name) >= 0) continue;
        ObjType[kind][Objects[kind].n] = type;
        ObjSub[kind][Objects[kind].n] = count[kind][type]++;
        add(&Objects[kind], i);
    }
}

static int section_of(const char *line)
{
    char name[64];
    const char *p = line + 1, *q = strchr(line, ']');
    if (!q || q - p >= (int)sizeof name) return -1;
    memcpy(name, p, q - p);
    name[q - p] = 0;
    return keyword(name, SectionNames);
}

EXPORT int read_ReportFile(char *name)
{
    if (Report) fclose(Report);
    Report = fopen(name, "w");
    return Report ? 0 : 1;
}

EXPORT void close_ReportFile(void)
{
    if (Report) fclose(Report);
    Report = NULL;
}

EXPORT int read_InputFile(char *name)
{
    char line[4096];
    int section = -1, skipping = 0;
    char *desc = NULL;
    clear_model();
    Errors = 0;
    FILE *f = fopen(name, "r");
    if (!f) {
        report_error(E_FILE, NULL, "cannot open input file %s", name);
        return Errors;
    }
    while (fgets(line, sizeof line, f)) {
        char *p = line, *end = line + strlen(line);
        while (end > p && isspace((unsigned char)end[-1])) *--end = 0;
        while (isspace((unsigned char)*p)) p++;
        if (*p == '[') {
            section = section_of(p);
            skipping = section < 0;
            if (skipping) report_error(E_SECTION, NULL, "unknown section %s", p);
            desc = NULL;
            continue;
        }
        if (!*p || (p[0] == ';' && p[1] == ';')) {   /* blank and header lines */
            desc = NULL;
            continue;
        }
        if (*p == ';') {                              /* a description line */
            if (section == S_TITLE || skipping) continue;
            size_t n = desc ? strlen(desc) : 0, m = strlen(p);
            char *d = keep(malloc(n + m + 2));
            sprintf(d, "%s%s\n", desc ? desc : "", p);
            desc = d;
            continue;
        }
        if (section < 0 || skipping) {
            if (section < 0) report_error(E_SECTION, NULL, "line outside any section: %s", p);
            continue;
        }
        if (NRows == CapRows) {
            CapRows = CapRows ? 2 * CapRows : 256;
            Rows = realloc(Rows, CapRows * sizeof(Row));
        }
        Row *r = &Rows[NRows];
        r->section = section;
        r->index = SectionRows[section].n;
        r->desc = desc;
        desc = NULL;
        split(r, p);
        if (section == S_TITLE) r->text = keep_str(p);
        if (r->desc) add(&Described, NRows);
        add(&SectionRows[section], NRows++);
    }
    fclose(f);
    register_objects();
    check_options();
    check_settings();
    check_subcatch();
    check_network();
    check_quality();
    return Errors;
}

EXPORT void close_InputFile(void)
{
    clear_model();
}

EXPORT int swmm_getVersion(void)
{
    return 52000;
}

EXPORT int NumDescripts(void)
{
    return Described.n;
}

EXPORT int pull_Description(Description *d, int i)
{
    if (i < 0 || i >= Described.n) return 1;
    d->section = Rows[Described.at[i]].section;
    d->index = Rows[Described.at[i]].index;
    return 0;
}

EXPORT void exportDescriptionText(int i, char *buf)
{
    if (i >= 0 && i < Described.n) put(buf, 10 * 1024, Rows[Described.at[i]].desc);
}
