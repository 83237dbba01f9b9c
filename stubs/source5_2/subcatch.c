/* Stand-in for the native engine library "source5_2" that the C# class SWMM5INP calls.
   Subcatchments and what hangs on them (subareas, infiltration, aquifers,
   groundwater, GWF, snowpacks, LID controls and usage, coverages, loadings). */
#include <stddef.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include "engine.h"

#define MISSING -99999.0   /* an optional [GROUNDWATER] value not given */

static const char *const Routes[] = { "IMPERVIOUS", "PERVIOUS", "OUTLET", NULL };
static const char *const Models[] = { "HORTON", "MODIFIED_HORTON", "GREEN_AMPT",
    "MODIFIED_GREEN_AMPT", "CURVE_NUMBER", NULL };
static const char *const FlowTypes[] = { "LATERAL", "DEEP", NULL };
static const char *const SnowKeys[] = { "PLOWABLE", "IMPERVIOUS", "PERVIOUS", "REMOVAL", NULL };

/* [LID_CONTROLS]: the eight types (codes 0-7), then the layers; each layer's values fill
   consecutive doubles of LID_Control from the field given. */
static const char *const LidKeys[] = { "BC", "RG", "GR", "IT", "PP", "RB", "VS", "RD",
    "SURFACE", "SOIL", "STORAGE", "PAVEMENT", "DRAIN", "DRAINMAT", "REMOVALS", NULL };
static const struct { size_t at; int n; } Layers[] = {
    { offsetof(LID_Control, surfThickness), 5 }, { offsetof(LID_Control, soilThickness), 7 },
    { offsetof(LID_Control, storageThickness), 4 }, { offsetof(LID_Control, pavementThickness), 5 },
    { offsetof(LID_Control, drainCoeff), 4 }, { offsetof(LID_Control, drainMatThickness), 3 },
    { 0, 0 } };

/* Two names are the same object's, case and double quotes ignored. */
static int names(const char *a, const char *b)
{
    if (!a || !b) return 0;
    size_t na = strlen(a), nb = strlen(b);
    if (na >= 2 && a[0] == '"' && a[na - 1] == '"') a++, na -= 2;
    if (nb >= 2 && b[0] == '"' && b[nb - 1] == '"') b++, nb -= 2;
    return na == nb && strncasecmp(a, b, na) == 0;
}

/* The first line of a section that starts with the name of object i of a kind. */
static Row *row_of(int section, int kind, int i)
{
    char *name = name_of(kind, i);
    for (int j = 0; name && j < nrows(section); j++)
        if (names(item(row(section, j), 0), name)) return row(section, j);
    return NULL;
}

/* Items k.. of a row as numbers into n consecutive doubles. */
static void fill(double *v, Row *r, int k, int n)
{
    for (int j = 0; j < n; j++) v[j] = num(r, k + j);
}

/* The infiltration model in [OPTIONS]: 0 Horton, 1 Green-Ampt, 2 curve number. */
static int infil_model(void)
{
    int m = 0;
    for (int i = 0; i < nrows(S_OPTIONS); i++) {
        Row *r = row(S_OPTIONS, i);
        if (r->ntok >= 2 && same(r->tok[0], "INFILTRATION") && keyword(r->tok[1], Models) >= 0)
            m = keyword(r->tok[1], Models) / 2;
    }
    return m;
}

/* The pattern an [ADJUSTMENTS] line of keyword key gives subcatchment i, else -1. */
static int adjust_pattern(const char *key, int i)
{
    for (int j = 0; j < nrows(S_ADJUSTMENTS); j++) {
        Row *r = row(S_ADJUSTMENTS, j);
        if (r->ntok >= 3 && same(r->tok[0], key) && names(r->tok[1], name_of(K_SUBCATCH, i)))
            return find(K_PATTERN, r->tok[2]);
    }
    return -1;
}

/* Pair i of the name/value pairs that follow the subcatchment on the lines of a section
   ([COVERAGES], [LOADINGS]); *k is the pair's first item. */
static Row *pair(int section, int i, int *k)
{
    for (int j = 0; j < nrows(section); j++) {
        Row *r = row(section, j);
        int n = r->ntok > 1 ? (r->ntok - 1) / 2 : 0;
        if (i >= 0 && i < n) {
            *k = 1 + 2 * i;
            return r;
        }
        i -= n;
    }
    return NULL;
}

static int npairs(int section)
{
    int n = 0;
    for (int j = 0; j < nrows(section); j++)
        n += row(section, j)->ntok > 1 ? (row(section, j)->ntok - 1) / 2 : 0;
    return n;
}

/* A node or subcatchment name (subcatchment outlet, LID drain-to): reports it if neither. */
static void check_outlet(Row *r, int k)
{
    if (find(K_NODE, r->tok[k]) < 0 && find(K_SUBCATCH, r->tok[k]) < 0)
        report_error(E_NAME, r, "undefined node or subcatchment %s", r->tok[k]);
}

/* Name/value pairs after the subcatchment: names of a kind, numbers. */
static void check_pairs(Row *r, int kind)
{
    if (r->ntok % 2 == 0) need(r, r->ntok + 1);
    for (int k = 1; k + 1 < r->ntok; k += 2) check_ref(r, k, kind), check_num(r, k + 1);
}

void check_subcatch(void)
{
    int model = infil_model(), n, k;
    Row *r;
    for (int i = 0; (r = row(S_SUBCATCHMENTS, i)); i++) {
        if (!need(r, 8)) continue;
        check_ref(r, 1, K_GAGE);
        check_outlet(r, 2);
        check_nums(r, 3, 8);
        if (r->ntok > 8) check_ref(r, 8, K_SNOWPACK);
    }
    for (int i = 0; (r = row(S_SUBAREAS, i)); i++) {
        if (!need(r, 7)) continue;
        check_ref(r, 0, K_SUBCATCH);
        check_nums(r, 1, 6);
        check_key(r, 6, Routes);
        check_num(r, 7);
    }
    for (int i = 0; (r = row(S_INFILTRATION, i)); i++) {
        n = model == 0 ? 5 : 4;
        if (!need(r, n)) continue;
        check_ref(r, 0, K_SUBCATCH);
        check_nums(r, 1, model == 0 ? 6 : 4);
    }
    for (int i = 0; (r = row(S_AQUIFERS, i)); i++) {
        if (!need(r, 13)) continue;
        check_nums(r, 1, 13);
        if (r->ntok > 13) check_ref(r, 13, K_PATTERN);
    }
    for (int i = 0; (r = row(S_GROUNDWATER, i)); i++) {
        if (!need(r, 10)) continue;
        check_ref(r, 0, K_SUBCATCH);
        check_ref(r, 1, K_AQUIFER);
        check_ref(r, 2, K_NODE);
        check_nums(r, 3, 10);
        for (k = 10; k < 14 && k < r->ntok; k++)
            if (strcmp(r->tok[k], "*")) check_num(r, k);
    }
    for (int i = 0; (r = row(S_GWF, i)); i++) {
        if (!need(r, 3)) continue;
        check_ref(r, 0, K_SUBCATCH);
        check_key(r, 1, FlowTypes);
    }
    for (int i = 0; (r = row(S_SNOWPACKS, i)); i++) {
        if (!need(r, 2) || (k = check_key(r, 1, SnowKeys)) < 0 || !need(r, k < 3 ? 9 : 8)) continue;
        check_nums(r, 2, 8 + (k < 3));
        if (k == 3 && r->ntok > 8) check_ref(r, 8, K_SUBCATCH);
    }
    for (int i = 0; (r = row(S_LID_CONTROLS, i)); i++) {
        if (!need(r, 2) || (k = check_key(r, 1, LidKeys)) < 8) continue;
        n = k == 14 ? 2 : Layers[k - 8].n;
        if (need(r, 2 + n) && k < 14) check_nums(r, 2, 2 + n);
    }
    for (int i = 0; (r = row(S_LID_USAGE, i)); i++) {
        if (!need(r, 8)) continue;
        check_ref(r, 0, K_SUBCATCH);
        check_ref(r, 1, K_LID);
        check_nums(r, 2, 8);
        if (r->ntok > 9 && strcmp(r->tok[9], "*")) check_outlet(r, 9);
        check_num(r, 10);
    }
    for (int i = 0; (r = row(S_COVERAGES, i)); i++)
        if (need(r, 3) && check_ref(r, 0, K_SUBCATCH) >= 0) check_pairs(r, K_LANDUSE);
    for (int i = 0; (r = row(S_LOADINGS, i)); i++)
        if (need(r, 3) && check_ref(r, 0, K_SUBCATCH) >= 0) check_pairs(r, K_POLLUT);
    /* settings.c checks every [ADJUSTMENTS] line, the N-PERV, DSTORE and INFIL ones too */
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
    return npairs(S_COVERAGES);
}

EXPORT int NumLoading(void)
{
    return npairs(S_LOADINGS);
}

EXPORT int NumGWF(void)
{
    return nrows(S_GWF);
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
    return nrows(S_LID_USAGE);
}

EXPORT int pull_Subcatch(Subcatch *s, int i)
{
    Row *r = def_row(K_SUBCATCH, i), *a, *f;
    if (!r) return 1;
    memset(s, 0, sizeof *s);
    s->gage = find(K_GAGE, item(r, 1));
    s->outlet = find(K_NODE, item(r, 2));
    s->outtype = 1;
    if (s->outlet < 0) s->outlet = find(K_SUBCATCH, item(r, 2)), s->outtype = 0;
    s->area = num(r, 3);
    s->fracImperv = num(r, 4);
    s->width = num(r, 5);
    s->slope = num(r, 6);
    s->curbLength = num(r, 7);

    /* sub-areas 1 and 2 impervious, 3 pervious; fOutlet is the part that goes to the outlet */
    s->fOutlet1 = s->fOutlet2 = s->fOutlet3 = 1.0;
    if ((a = row_of(S_SUBAREAS, K_SUBCATCH, i))) {
        double routed = a->ntok > 7 ? num(a, 7) / 100.0 : 1.0;
        fill(&s->NImperv, a, 1, 5);   /* NImperv, NPerv, SImperv, SPerv, PctZero */
        switch (keyword(item(a, 6), Routes)) {
        case 0: s->RouteTo3 = 1, s->fOutlet3 = 1.0 - routed; break;
        case 1: s->routeTo1 = s->routeTo2 = 1, s->fOutlet1 = s->fOutlet2 = 1.0 - routed; break;
        }
    }
    if ((f = row_of(S_INFILTRATION, K_SUBCATCH, i))) {
        switch (infil_model()) {
        case 0: fill(&s->MaxRate, f, 1, 3), s->dryTime = num(f, 4), s->MaxInfil = num(f, 5); break;
        case 1: fill(&s->Suction, f, 1, 3); break;
        case 2: s->curveNum = num(f, 1), s->Ksat = num(f, 2), s->dryTime = num(f, 3); break;
        }
    }
    s->GroundwaterFlag = row_of(S_GROUNDWATER, K_SUBCATCH, i) != NULL;
    s->nPervPattern = adjust_pattern("N-PERV", i);
    s->dStorePattern = adjust_pattern("DSTORE", i);
    s->infilPattern = adjust_pattern("INFIL", i);
    return 0;
}

EXPORT int pull_Aquifer(Aquifer *a, int i)
{
    Row *r = def_row(K_AQUIFER, i);
    if (!r) return 1;
    fill(&a->porosity, r, 1, 12);   /* the twelve numbers in file order */
    return 0;
}

EXPORT int pull_GW(Groundwater *g, int i)
{
    Row *r = row_of(S_GROUNDWATER, K_SUBCATCH, i);
    if (!r) return 1;
    g->sub = i;
    g->aquifer = find(K_AQUIFER, item(r, 1));
    g->node = find(K_NODE, item(r, 2));
    fill(&g->surfElev, r, 3, 7);    /* surfElev .. fixedDepth */
    double *opt = &g->nodeElev;     /* nodeElev .. upperMoisture */
    for (int k = 0; k < 4; k++) opt[k] = is_num(item(r, 10 + k)) ? num(r, 10 + k) : MISSING;
    return 0;
}

EXPORT int pull_Coverage(Coverage *c, int i)
{
    int k;
    Row *r = pair(S_COVERAGES, i, &k);
    if (!r) return 1;
    c->Subcatch = find(K_SUBCATCH, r->tok[0]);
    c->LandUse = find(K_LANDUSE, r->tok[k]);
    c->pct = num(r, k + 1);
    return 0;
}

EXPORT int pull_Loading(Loading *l, int i)
{
    int k;
    Row *r = pair(S_LOADINGS, i, &k);
    if (!r) return 1;
    l->Subcatch = find(K_SUBCATCH, r->tok[0]);
    l->Pollut = find(K_POLLUT, r->tok[k]);
    l->Bu = num(r, k + 1);
    return 0;
}

EXPORT int pull_GWF(GWF *g, int i)
{
    Row *r = row(S_GWF, i);
    if (!r) return 1;
    g->subcatch = find(K_SUBCATCH, r->tok[0]);
    g->type = keyword(item(r, 1), FlowTypes) == 1;
    return 0;
}

/* Each snowpack line's values; PLOWABLE, IMPERVIOUS and PERVIOUS interleave their seven
   values by surface in the struct (Plowdhmin, Impvdhmin, Pervdhmin, Plowdhmax, ...). */
EXPORT int pull_Snowpack(Snowpack *p, int i)
{
    char *name = name_of(K_SNOWPACK, i);
    if (!name) return 1;
    memset(p, 0, sizeof *p);
    p->subcatch = -1;
    for (int j = 0; j < nrows(S_SNOWPACKS); j++) {
        Row *r = row(S_SNOWPACKS, j);
        int key = keyword(item(r, 1), SnowKeys);
        if (!names(r->tok[0], name) || key < 0) continue;
        if (key == 3) {
            fill(&p->weplow, r, 2, 6);
            p->subcatch = find(K_SUBCATCH, item(r, 8));
        } else
            for (int v = 0; v < 7; v++) (&p->Plowdhmin)[3 * v + key] = num(r, 2 + v);
    }
    return 0;
}

EXPORT int pull_LIDControl(LID_Control *c, int i)
{
    char *name = name_of(K_LID, i);
    if (!name) return 1;
    memset(c, 0, sizeof *c);
    for (int j = 0; j < nrows(S_LID_CONTROLS); j++) {
        Row *r = row(S_LID_CONTROLS, j);
        int key = keyword(item(r, 1), LidKeys);
        if (!names(r->tok[0], name) || key < 0) continue;
        if (key < 8) c->type = key;
        else fill((double *)((char *)c + Layers[key - 8].at), r, 2, Layers[key - 8].n);
    }
    return 0;
}

EXPORT int pull_LIDUsage(LID_Usage *u, int i)
{
    Row *r = row(S_LID_USAGE, i);
    if (!r) return 1;
    u->subcatch = find(K_SUBCATCH, r->tok[0]);
    u->LIDC = find(K_LID, item(r, 1));
    u->num = (int)num(r, 2);
    u->area = num(r, 3);
    u->width = num(r, 4);
    u->initSat = num(r, 5);
    u->fromImp = num(r, 6);
    u->toPerv = num(r, 7);
    u->drainToSub = find(K_SUBCATCH, item(r, 9));
    u->drainToNode = u->drainToSub < 0 ? find(K_NODE, item(r, 9)) : -1;
    u->fromPerv = num(r, 10);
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
    Row *r = row(S_GWF, gwfnum);
    return r ? rest(r, 2) : NULL;
}

EXPORT char *pullLIDUFN(int LIDUnum)
{
    Row *r = row(S_LID_USAGE, LIDUnum);
    return !r ? NULL : r->ntok > 8 ? r->tok[8] : "*";
}

EXPORT char *pullLIDCID(int lidcnum)
{
    return name_of(K_LID, lidcnum);
}

EXPORT void exportSubSnowID(int i, char *buffer)
{
    Row *r = def_row(K_SUBCATCH, i);
    put(buffer, 1024, item(r, 8) ? r->tok[8] : "");
}

EXPORT void exportEvapPat(int i, char *buffer)
{
    Row *r = def_row(K_AQUIFER, i);
    put(buffer, 1024, item(r, 13) ? r->tok[13] : "");
}
