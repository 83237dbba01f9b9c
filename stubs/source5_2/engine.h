/* Stand-in for the native engine library "source5_2" that the C# class SWMM5INP calls
   (src/SWMM5INP.Declarations.cs). The engine itself is not available; this small replacement
   reads the input file itself and hands every value back through the same exports. engine.h
   holds what the parts of the stand-in share: the rows of the file, the objects they define
   and the error report. */
#ifndef ENGINE_H
#define ENGINE_H

#include "structs.h"

#define EXPORT __attribute__((visibility("default")))

/* Engine section numbers, the order pull_Description reports them in. */
enum Section {
    S_TITLE, S_OPTIONS, S_FILES, S_RAINGAGES, S_TEMPERATURE, S_EVAPORATION, S_SUBCATCHMENTS,
    S_SUBAREAS, S_INFILTRATION, S_AQUIFERS, S_GROUNDWATER, S_SNOWPACKS, S_JUNCTIONS, S_OUTFALLS,
    S_STORAGE, S_DIVIDERS, S_CONDUITS, S_PUMPS, S_ORIFICES, S_WEIRS, S_OUTLETS, S_XSECTIONS,
    S_TRANSECTS, S_LOSSES, S_CONTROLS, S_POLLUTANTS, S_LANDUSES, S_BUILDUP, S_WASHOFF,
    S_COVERAGES, S_INFLOWS, S_DWF, S_PATTERNS, S_RDII, S_HYDROGRAPHS, S_LOADINGS, S_TREATMENT,
    S_CURVES, S_TIMESERIES, S_REPORT, S_COORDINATES, S_VERTICES, S_POLYGONS, S_LABELS,
    S_SYMBOLS, S_BACKDROP, S_TAGS, S_PROFILES, S_MAP, S_LID_CONTROLS, S_LID_USAGE, S_GWF,
    S_ADJUSTMENTS, S_EVENTS, NSECTIONS
};

/* One data line of the input file. */
typedef struct {
    int    section;   /* engine section number */
    int    index;     /* position among the data lines of its section */
    int    ntok;      /* number of items */
    char **tok;       /* the items as written, double quotes kept */
    char  *text;      /* the whole line without its comment, trimmed */
    char  *desc;      /* the description lines above it, each ended by '\n', or NULL */
} Row;

int  nrows(int section);          /* data lines of a section */
Row *row(int section, int i);     /* its i-th data line, in file order */

/* Named objects. An index is the position among the objects of a kind in file order. */
enum Kind {
    K_GAGE, K_SUBCATCH, K_NODE, K_LINK, K_POLLUT, K_LANDUSE, K_CURVE, K_TSERIES, K_PATTERN,
    K_TRANSECT, K_AQUIFER, K_SNOWPACK, K_UNITHYD, K_LID, NKINDS
};
int   nobjs(int kind);
int   find(int kind, const char *name);  /* index, -1 when no such object; case and quotes ignored */
char *name_of(int kind, int i);          /* the object's name; NULL for an index out of range */
Row  *def_row(int kind, int i);          /* the first line that defines the object */
int   obj_type(int kind, int i);         /* nodes: 0 junction, 1 outfall, 2 storage, 3 divider;
                                            links: 0 conduit, 1 pump, 2 orifice, 3 weir, 4 outlet */
int   obj_sub(int kind, int i);          /* position among the objects of the same type */
int   obj_by_sub(int kind, int type, int sub);  /* inverse of obj_type/obj_sub, -1 if none */

/* Errors: each is one report line "  ERROR nnn: text". */
enum ErrorCode {
    E_FILE = 200, E_SECTION = 201, E_ITEMS = 203, E_KEYWORD = 205, E_NAME = 209, E_NUMBER = 211
};
void report_error(int code, Row *r, const char *fmt, ...);
int  need(Row *r, int n);                 /* 1 when the line has n items, else reports E_ITEMS */
int  check_num(Row *r, int k);            /* 1 when item k is absent or a number, else E_NUMBER */
void check_nums(Row *r, int from, int to); /* check_num on items from .. to - 1 */
int  check_ref(Row *r, int k, int kind);  /* index of the object item k names, else E_NAME, -1 */
int  check_key(Row *r, int k, const char *const list[]);  /* keyword index, else E_KEYWORD, -1 */

/* Helpers. */
int    same(const char *a, const char *b);           /* equal, case ignored */
int    is_num(const char *s);
double num(Row *r, int k);                           /* item k as a number, 0 when absent */
char  *item(Row *r, int k);                          /* item k, NULL when absent */
char  *rest(Row *r, int k);                          /* the line's text from item k on */
int    keyword(const char *s, const char *const list[]);  /* index in a NULL-ended list, or -1 */
char  *unquote(const char *s);                       /* the item without its double quotes */
void  *keep(void *p);                                /* memory freed by close_InputFile */
char  *keep_str(const char *s);                     /* a copy freed by close_InputFile */
void   put(char *buf, int cap, const char *s);       /* copies s into a caller's buffer */
int    parse_date(const char *s, int *y, int *m, int *d);     /* MM/DD/YYYY; 1 when valid */
int    parse_time(const char *s, int *h, int *mi, int *sec);  /* H:MM[:SS] or decimal hours */

/* Curve points for pull_TableData (network.c); 0 when the point exists. */
int curve_point(TableData *p, int curve, int k);

/* Each part checks its own sections while the file is read, reporting what is wrong. */
void check_options(void);      /* options.c:  title and options */
void check_settings(void);     /* settings.c */
void check_subcatch(void);     /* subcatch.c */
void check_network(void);      /* network.c */
void check_quality(void);      /* quality.c */

#endif
