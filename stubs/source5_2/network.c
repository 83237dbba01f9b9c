/* Stand-in for the native engine library "source5_2" that the C# class SWMM5INP calls.
   The conveyance network (nodes, links, cross sections, transects, inflows,
   DWF, RDII, treatment, curves, unit hydrographs, coordinates, vertices, polygons). */
#include <stdlib.h>
#include <string.h>
#include "engine.h"

enum { IRREGULAR = 22, CUSTOM = 23 };

static const char *const NoYes[] = { "NO", "YES", NULL };
static const char *const OffOn[] = { "OFF", "ON", NULL };
static const char *const OutfallTypes[] = { "FREE", "NORMAL", "FIXED", "TIDAL", "TIMESERIES", NULL };
static const char *const StorageTypes[] = { "TABULAR", "FUNCTIONAL", NULL };
static const char *const DividerTypes[] = { "TABULAR", "OVERFLOW", "CUTOFF", "WEIR", NULL };
static const char *const OrificeTypes[] = { "SIDE", "BOTTOM", NULL };
static const char *const WeirTypes[] = { "TRANSVERSE", "SIDEFLOW", "V-NOTCH", "TRAPEZOIDAL", "ROADWAY", NULL };
static const char *const RoadSurfaces[] = { "*", "PAVED", "GRAVEL", NULL };
static const char *const OutletTypes[] = { "FUNCTIONAL/DEPTH", "FUNCTIONAL/HEAD", "TABULAR/DEPTH",
    "TABULAR/HEAD", NULL };
static const char *const Shapes[] = { "DUMMY", "CIRCULAR", "FILLED_CIRCULAR", "RECT_CLOSED",
    "RECT_OPEN", "TRAPEZOIDAL", "TRIANGULAR", "PARABOLIC", "POWER", "RECT_TRIANGULAR", "RECT_ROUND",
    "MODBASKETHANDLE", "HORIZ_ELLIPSE", "VERT_ELLIPSE", "ARCH", "EGG", "HORSESHOE", "GOTHIC",
    "CATENARY", "SEMIELLIPTICAL", "BASKETHANDLE", "SEMICIRCULAR", "IRREGULAR", "CUSTOM",
    "FORCE_MAIN", NULL };
static const char *const InflowTypes[] = { "FLOW", "CONCEN", "MASS", NULL };
static const char *const CurveTypes[] = { "Storage", "Diversion", "Tidal", "Rating", "Controls",
    "Shape", "Weir", "Pump1", "Pump2", "Pump3", "Pump4", NULL };
static const char *const Months[] = { "All", "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul",
    "Aug", "Sep", "Oct", "Nov", "Dec", NULL };
static const char *const Terms[] = { "Short", "Medium", "Long", NULL };
static const char *const TransectLines[] = { "NC", "X1", "GR", NULL };

/* What the rows say about each object, gathered by check_network. */
typedef struct { Row *nc, *x1; int first, n; } TransectData;   /* GR points first..first+n-1 */
typedef struct { int type, n; double *x, *y; } CurveData;
typedef struct { int gage; Row *term[13][3]; } UnitHydData;

static Row **NodeInflow, **NodeRdii, **NodeCoord, **LinkXsect, **LinkLoss;
static Row **Inflows;              /* the inflow rows in node order, as the C# asks for them */
static TransectData *Transects;
static double *GrElev, *GrSta;
static CurveData *Curves;
static UnitHydData *UnitHyds;
static int UHRows;
static char **TreatExpr;

static void *table(int n, size_t size)
{
    return keep(calloc(n + 1, size));
}

/* Items from..to-1, where present, are numbers ("*" stands for a missing value). */
static void nums(Row *r, int from, int to)
{
    for (int k = from; k < to && k < r->ntok; k++)
        if (strcmp(r->tok[k], "*")) check_num(r, k);
}

static int opt_key(Row *r, int k, const char *const list[], int dflt)
{
    return k < r->ntok ? check_key(r, k, list) : dflt;
}

/* An optional name: absent, "" or "*" is none (-1). */
static int opt_ref(Row *r, int k, int kind)
{
    if (k >= r->ntok || !*unquote(r->tok[k]) || !strcmp(r->tok[k], "*")) return -1;
    return check_ref(r, k, kind);
}

static int ref(Row *r, int k, int kind)
{
    return r && k < r->ntok ? find(kind, r->tok[k]) : -1;
}

static int yes(Row *r, int k, int dflt)
{
    return r && k < r->ntok ? same(r->tok[k], "YES") : dflt;
}

static double numd(Row *r, int k, double dflt)
{
    return r && k < r->ntok ? num(r, k) : dflt;
}

static int pollutant(Row *r, int k, int report)
{
    if (same(r->tok[k], "FLOW")) return -1;
    return report ? check_ref(r, k, K_POLLUT) : find(K_POLLUT, r->tok[k]);
}

/* The line's text from item k on. */
/* Index of the first depth item of a divider of type t. */
static int divider_depths(int t)
{
    static const int first[] = { 5, 4, 5, 7 };
    return t >= 0 && t < 4 ? first[t] : 4;
}

/* Where the X,Y pairs of a [CURVES] line start: after the type on the curve's first line. */
static int curve_start(Row *r, int c)
{
    return r == def_row(K_CURVE, c) || !is_num(r->tok[1]) ? 2 : 1;
}

static void check_nodes(void)
{
    for (int i = 0; i < nrows(S_JUNCTIONS); i++) {
        Row *r = row(S_JUNCTIONS, i);
        if (need(r, 2)) nums(r, 1, 6);
    }
    for (int i = 0; i < nrows(S_OUTFALLS); i++) {
        Row *r = row(S_OUTFALLS, i);
        if (!need(r, 3)) continue;
        nums(r, 1, 2);
        int t = check_key(r, 2, OutfallTypes), g = t >= 2 ? 4 : 3;
        if (t < 0 || (t >= 2 && !need(r, 4))) continue;
        if (t == 2) nums(r, 3, 4);
        if (t == 3) check_ref(r, 3, K_CURVE);
        if (t == 4) check_ref(r, 3, K_TSERIES);
        opt_key(r, g, NoYes, 0);
        opt_ref(r, g + 1, K_SUBCATCH);
    }
    for (int i = 0; i < nrows(S_STORAGE); i++) {
        Row *r = row(S_STORAGE, i);
        if (!need(r, 6)) continue;
        nums(r, 1, 4);
        int t = check_key(r, 4, StorageTypes);
        if (t == 0) check_ref(r, 5, K_CURVE), nums(r, 6, 11);
        if (t == 1) nums(r, 5, 13);
    }
    for (int i = 0; i < nrows(S_DIVIDERS); i++) {
        Row *r = row(S_DIVIDERS, i);
        if (!need(r, 4)) continue;
        nums(r, 1, 2);
        check_ref(r, 2, K_LINK);
        int t = check_key(r, 3, DividerTypes), d = divider_depths(t);
        if (t < 0 || !need(r, d)) continue;
        if (t == 0) check_ref(r, 4, K_CURVE);
        nums(r, t == 0 ? 5 : 4, d + 4);
    }
}

static void check_links(void)
{
    for (int s = S_CONDUITS; s <= S_OUTLETS; s++)
        for (int i = 0; i < nrows(s); i++) {
            Row *r = row(s, i);
            if (!need(r, s == S_CONDUITS ? 7 : s == S_PUMPS ? 4 : 6)) continue;
            check_ref(r, 1, K_NODE);
            check_ref(r, 2, K_NODE);
            if (s == S_CONDUITS) nums(r, 3, 9);
            if (s == S_PUMPS) opt_ref(r, 3, K_CURVE), opt_key(r, 4, OffOn, 1), nums(r, 5, 7);
            if (s == S_ORIFICES) {
                check_key(r, 3, OrificeTypes);
                nums(r, 4, 6), opt_key(r, 6, NoYes, 0), nums(r, 7, 8);
            }
            if (s == S_WEIRS) {
                check_key(r, 3, WeirTypes);
                nums(r, 4, 6), opt_key(r, 6, NoYes, 0), nums(r, 7, 9), opt_key(r, 9, NoYes, 1);
                nums(r, 10, 11), opt_key(r, 11, RoadSurfaces, 0), opt_ref(r, 12, K_CURVE);
            }
            if (s == S_OUTLETS) {
                nums(r, 3, 4);
                int t = check_key(r, 4, OutletTypes);
                if (t >= 2) check_ref(r, 5, K_CURVE), opt_key(r, 6, NoYes, 0);
                else if (t >= 0 && need(r, 7)) nums(r, 5, 7), opt_key(r, 7, NoYes, 0);
            }
        }
    for (int i = 0; i < nrows(S_XSECTIONS); i++) {
        Row *r = row(S_XSECTIONS, i);
        if (!need(r, 3)) continue;
        int l = check_ref(r, 0, K_LINK), s = check_key(r, 1, Shapes);
        if (s == IRREGULAR) check_ref(r, 2, K_TRANSECT), nums(r, 3, 8);
        else if (s == CUSTOM) nums(r, 2, 3), need(r, 4) && check_ref(r, 3, K_CURVE), nums(r, 4, 8);
        else nums(r, 2, 8);
        if (l >= 0 && !LinkXsect[l]) LinkXsect[l] = r;
    }
    for (int i = 0; i < nrows(S_LOSSES); i++) {
        Row *r = row(S_LOSSES, i);
        if (!need(r, 4)) continue;
        int l = check_ref(r, 0, K_LINK);
        if (l >= 0 && obj_type(K_LINK, l) != 0) report_error(E_NAME, r, "undefined conduit %s", r->tok[0]);
        else if (l >= 0 && !LinkLoss[l]) LinkLoss[l] = r;
        nums(r, 1, 4), opt_key(r, 4, NoYes, 0), nums(r, 5, 6);
    }
}

static void check_transects(void)
{
    int pairs = 0, cur = -1, used = 0;
    Row *nc = NULL;
    for (int i = 0; i < nrows(S_TRANSECTS); i++) {
        Row *r = row(S_TRANSECTS, i);
        int t = check_key(r, 0, TransectLines);
        if (t == 0 && need(r, 4)) nums(r, 1, 4);
        if (t == 1 && need(r, 5)) nums(r, 2, r->ntok);
        if (t == 2) {
            nums(r, 1, r->ntok);
            if (r->ntok % 2 == 0) report_error(E_ITEMS, r, "too few items");
            pairs += (r->ntok - 1) / 2;
        }
    }
    GrElev = table(pairs, sizeof(double));
    GrSta = table(pairs, sizeof(double));
    for (int i = 0; i < nrows(S_TRANSECTS); i++) {
        Row *r = row(S_TRANSECTS, i);
        if (same(r->tok[0], "NC")) nc = r;
        if (same(r->tok[0], "X1")) {
            cur = ref(r, 1, K_TRANSECT);
            if (cur >= 0 && Transects[cur].x1) cur = -1;   /* a repeated name */
            if (cur >= 0) Transects[cur] = (TransectData){ nc, r, used, 0 };
        }
        if (same(r->tok[0], "GR") && cur >= 0)
            for (int k = 1; k + 1 < r->ntok; k += 2, used++, Transects[cur].n++)
                GrElev[used] = num(r, k), GrSta[used] = num(r, k + 1);
    }
}

static void check_curves(void)
{
    for (int i = 0; i < nrows(S_CURVES); i++) {
        Row *r = row(S_CURVES, i);
        int c = find(K_CURVE, r->tok[0]);
        if (!need(r, 3)) continue;
        int k = curve_start(r, c);
        int t = k == 2 ? check_key(r, 1, CurveTypes) : -1;
        if (r == def_row(K_CURVE, c)) Curves[c].type = t < 0 ? 0 : t;
        nums(r, k, r->ntok);
        if ((r->ntok - k) % 2) report_error(E_ITEMS, r, "too few items");
        Curves[c].n += (r->ntok - k) / 2;
    }
    for (int c = 0; c < nobjs(K_CURVE); c++) {
        Curves[c].x = table(Curves[c].n, sizeof(double));
        Curves[c].y = table(Curves[c].n, sizeof(double));
        Curves[c].n = 0;
    }
    for (int i = 0; i < nrows(S_CURVES); i++) {
        Row *r = row(S_CURVES, i);
        int c = find(K_CURVE, r->tok[0]);
        if (r->ntok < 3) continue;
        for (int k = curve_start(r, c); k + 1 < r->ntok; k += 2, Curves[c].n++)
            Curves[c].x[Curves[c].n] = num(r, k), Curves[c].y[Curves[c].n] = num(r, k + 1);
    }
}

static void check_loads(void)
{
    for (int i = 0; i < nrows(S_INFLOWS); i++) {
        Row *r = row(S_INFLOWS, i);
        if (!need(r, 3)) continue;
        int n = check_ref(r, 0, K_NODE);
        pollutant(r, 1, 1);
        opt_ref(r, 2, K_TSERIES), opt_key(r, 3, InflowTypes, 0), nums(r, 4, 7), opt_ref(r, 7, K_PATTERN);
        if (n >= 0 && !NodeInflow[n]) NodeInflow[n] = r;
    }
    for (int i = 0, k = 0; i < nobjs(K_NODE); i++)
        if (NodeInflow[i]) Inflows[k++] = NodeInflow[i];
    for (int i = 0; i < nrows(S_DWF); i++) {
        Row *r = row(S_DWF, i);
        if (!need(r, 3)) continue;
        check_ref(r, 0, K_NODE), pollutant(r, 1, 1), nums(r, 2, 3);
        for (int k = 3; k < 7; k++) opt_ref(r, k, K_PATTERN);
    }
    for (int i = 0; i < nrows(S_RDII); i++) {
        Row *r = row(S_RDII, i);
        if (!need(r, 3)) continue;
        int n = check_ref(r, 0, K_NODE);
        check_ref(r, 1, K_UNITHYD), nums(r, 2, 3);
        if (n >= 0 && !NodeRdii[n]) NodeRdii[n] = r;
    }
    TreatExpr = table(nrows(S_TREATMENT), sizeof(char *));
    for (int i = 0; i < nrows(S_TREATMENT); i++) {
        Row *r = row(S_TREATMENT, i);
        TreatExpr[i] = r->ntok > 2 ? rest(r, 2) : "";
        if (need(r, 3)) check_ref(r, 0, K_NODE), check_ref(r, 1, K_POLLUT);
    }
    for (int u = 0; u < nobjs(K_UNITHYD); u++) UnitHyds[u].gage = -1;
    for (int i = 0; i < nrows(S_HYDROGRAPHS); i++) {
        Row *r = row(S_HYDROGRAPHS, i);
        int u = find(K_UNITHYD, r->tok[0]);
        if (r->ntok == 2) {
            UnitHyds[u].gage = check_ref(r, 1, K_GAGE);
            continue;
        }
        if (!need(r, 6)) continue;
        int m = check_key(r, 1, Months), t = check_key(r, 2, Terms);
        nums(r, 3, 9);
        if (m < 0 || t < 0) continue;
        UHRows += !UnitHyds[u].term[m][t];
        UnitHyds[u].term[m][t] = r;
    }
}

void check_network(void)
{
    int nodes = nobjs(K_NODE), links = nobjs(K_LINK);
    NodeInflow = table(nodes, sizeof(Row *)), NodeRdii = table(nodes, sizeof(Row *));
    NodeCoord = table(nodes, sizeof(Row *)), Inflows = table(nodes, sizeof(Row *));
    LinkXsect = table(links, sizeof(Row *)), LinkLoss = table(links, sizeof(Row *));
    Transects = table(nobjs(K_TRANSECT), sizeof(TransectData));
    Curves = table(nobjs(K_CURVE), sizeof(CurveData));
    UnitHyds = table(nobjs(K_UNITHYD), sizeof(UnitHydData));
    UHRows = 0;
    check_nodes();
    check_links();
    check_transects();
    check_curves();
    check_loads();
    for (int s = S_COORDINATES; s <= S_POLYGONS; s++)
        for (int i = 0; i < nrows(s); i++) {
            Row *r = row(s, i);
            if (need(r, 3)) nums(r, 1, 3);
            int n = s == S_COORDINATES ? ref(r, 0, K_NODE) : -1;
            if (n >= 0 && !NodeCoord[n]) NodeCoord[n] = r;
        }
}

int curve_point(TableData *p, int curve, int k)
{
    if (curve < 0 || curve >= nobjs(K_CURVE) || k < 0 || k >= Curves[curve].n) return 1;
    p->X = Curves[curve].x[k];
    p->Y = Curves[curve].y[k];
    return 0;
}

EXPORT int NumOfNodes(numNodes *nnodes)
{
    int count[4] = { 0 };
    for (int i = 0; i < nobjs(K_NODE); i++) count[obj_type(K_NODE, i)]++;
    nnodes->nodes = nobjs(K_NODE);
    nnodes->Jnodes = count[0], nnodes->Onodes = count[1];
    nnodes->Snodes = count[2], nnodes->Dnodes = count[3];
    return nnodes->nodes;
}

EXPORT void NumberOfLinks(numLinks *nlinks)
{
    int count[5] = { 0 };
    for (int i = 0; i < nobjs(K_LINK); i++) count[obj_type(K_LINK, i)]++;
    nlinks->links = nobjs(K_LINK);
    nlinks->Clinks = count[0], nlinks->Plinks = count[1], nlinks->Orlinks = count[2];
    nlinks->Wlinks = count[3], nlinks->Olinks = count[4];
}

EXPORT int NumVertices(void)
{
    return nrows(S_VERTICES);
}

EXPORT int NumPolygons(void)
{
    return nrows(S_POLYGONS);
}

EXPORT int NumTransects(void)
{
    return nobjs(K_TRANSECT);
}

EXPORT int NumCurves(void)
{
    return nobjs(K_CURVE);
}

EXPORT int NumTreatment(void)
{
    return nrows(S_TREATMENT);
}

EXPORT int NumDWF(void)
{
    return nrows(S_DWF);
}

EXPORT int NumUnitHydro(void)
{
    return nobjs(K_UNITHYD);
}

EXPORT int NumUH(void)
{
    return nobjs(K_UNITHYD) + UHRows;
}

EXPORT void pull_Node(SWMMNode *ptr, int i)
{
    Row *r = def_row(K_NODE, i), *f, *u;
    if (!r) return;
    int t = obj_type(K_NODE, i), d = 2;
    ptr->type = t;
    ptr->subIndex = obj_sub(K_NODE, i);
    ptr->invertElev = num(r, 1);
    ptr->fullDepth = ptr->initDepth = ptr->surDepth = ptr->pondedArea = 0;
    if (t == 3) d = divider_depths(keyword(item(r, 3), DividerTypes));
    if (t != 1) {                      /* junction, storage, divider: depths from item d on */
        ptr->fullDepth = num(r, d);
        ptr->initDepth = num(r, d + 1);
        ptr->surDepth = t == 2 ? 0 : num(r, d + 2);
        ptr->pondedArea = t == 2 ? num(r, same(item(r, 4), "TABULAR") ? 6 : 8) : num(r, d + 3);
    }
    f = NodeInflow[i];
    ptr->inflow = f != NULL;
    ptr->constit = f ? pollutant(f, 1, 0) : 0;
    ptr->TimeSeriesIndex = ref(f, 2, K_TSERIES);
    ptr->Itype = f && f->ntok > 3 ? 5 + keyword(item(f, 3), InflowTypes) : ptr->constit == -1 ? 5 : 6;
    ptr->FlowFactorC = numd(f, 4, 1.0);
    ptr->FlowFactorS = numd(f, 5, 1.0);
    ptr->baseline = numd(f, 6, 0.0);
    ptr->basepat = ref(f, 7, K_PATTERN);
    u = NodeRdii[i];
    ptr->rdii = u != NULL;
    ptr->UnitHydIndex = ref(u, 1, K_UNITHYD);
    ptr->sewerA = numd(u, 2, 0.0);
}

EXPORT void pull_Link(Link *ptr, int i)
{
    Row *r = def_row(K_LINK, i), *loss;
    if (!r) return;
    int t = obj_type(K_LINK, i);
    static const int offset[] = { 5, -1, 4, 4, 3 }, gate[] = { -1, -1, 6, 6, 7 };
    ptr->type = t;
    ptr->subIndex = obj_sub(K_LINK, i);
    ptr->node1 = ref(r, 1, K_NODE);
    ptr->node2 = ref(r, 2, K_NODE);
    ptr->offset1 = offset[t] < 0 ? 0 : num(r, offset[t]);
    ptr->offset2 = t == 0 ? num(r, 6) : 0;
    ptr->q0 = t == 0 ? num(r, 7) : 0;
    ptr->qLimit = t == 0 ? num(r, 8) : 0;
    loss = LinkLoss[i];
    ptr->cLossInlet = numd(loss, 1, 0.0);
    ptr->cLossOutlet = numd(loss, 2, 0.0);
    ptr->cLossAvg = numd(loss, 3, 0.0);
    ptr->seepRate = numd(loss, 5, 0.0);
    int g = t == 4 && keyword(item(r, 4), OutletTypes) >= 2 ? 6 : gate[t];   /* TABULAR: no Qexpon */
    ptr->hasFlapGate = g < 0 ? yes(loss, 4, 0) : yes(r, g, 0);
}

EXPORT double xCoordNode(int i)
{
    return i >= 0 && i < nobjs(K_NODE) ? numd(NodeCoord[i], 1, 0.0) : 0.0;
}

EXPORT double yCoordNode(int i)
{
    return i >= 0 && i < nobjs(K_NODE) ? numd(NodeCoord[i], 2, 0.0) : 0.0;
}

EXPORT char *IDVertNode(int i)
{
    Row *r = row(S_VERTICES, i);
    return r ? r->tok[0] : NULL;
}

EXPORT double xVertNode(int i)
{
    return numd(row(S_VERTICES, i), 1, 0.0);
}

EXPORT double yVertNode(int i)
{
    return numd(row(S_VERTICES, i), 2, 0.0);
}

EXPORT char *IDPoly(int i)
{
    Row *r = row(S_POLYGONS, i);
    return r ? r->tok[0] : NULL;
}

EXPORT double xPoly(int i)
{
    return numd(row(S_POLYGONS, i), 1, 0.0);
}

EXPORT double yPoly(int i)
{
    return numd(row(S_POLYGONS, i), 2, 0.0);
}

EXPORT double transElevationStation(int i, int j, int type)
{
    if (i < 0 || i >= nobjs(K_TRANSECT) || j < 0 || j >= Transects[i].n) return 0.0;
    return type == 0 ? GrElev[Transects[i].first + j] : GrSta[Transects[i].first + j];
}

/* The size code (Geom3) of an ellipse (type 0 horizontal, 1 vertical) or arch (type 2) link. */
EXPORT int findIndex(int i, int type)
{
    Row *r = i >= 0 && i < nobjs(K_LINK) ? LinkXsect[i] : NULL;
    return keyword(item(r, 1), Shapes) == 12 + type ? (int)num(r, 4) : 0;
}

EXPORT int findInflowBaseline(int i)
{
    int n = 0;
    for (int k = 0; k < nobjs(K_NODE); k++) n += NodeInflow[k] != NULL;
    return i >= 0 && i < n && Inflows[i]->ntok > 6 && *unquote(Inflows[i]->tok[6]);
}

EXPORT int pull_Outfall(Outfall *ptr, int i)
{
    Row *r = def_row(K_NODE, obj_by_sub(K_NODE, 1, i));
    if (!r) return 1;
    int t = keyword(item(r, 2), OutfallTypes), g = t >= 2 ? 4 : 3;
    ptr->type = t;
    ptr->hasFlapGate = yes(r, g, 0) ? 'Y' : 0;
    ptr->fixedStage = t == 2 ? num(r, 3) : 0;
    ptr->tideCurve = t == 3 ? ref(r, 3, K_CURVE) : -1;
    ptr->stageSeries = t == 4 ? ref(r, 3, K_TSERIES) : -1;
    ptr->routeTo = ref(r, g + 1, K_SUBCATCH);
    return 0;
}

EXPORT int pull_Storage(Storage *ptr, int i)
{
    Row *r = def_row(K_NODE, obj_by_sub(K_NODE, 2, i));
    if (!r) return 1;
    int tab = same(item(r, 4), "TABULAR");
    ptr->aCurve = tab ? ref(r, 5, K_CURVE) : -1;
    ptr->aCoeff = tab ? 0 : num(r, 5);
    ptr->aExpon = tab ? 0 : num(r, 6);
    ptr->aConst = tab ? 0 : num(r, 7);
    ptr->fEvap = num(r, tab ? 7 : 9);
    return 0;
}

EXPORT int pull_Divider(Divider *ptr, int i)
{
    Row *r = def_row(K_NODE, obj_by_sub(K_NODE, 3, i));
    if (!r) return 1;
    int t = keyword(item(r, 3), DividerTypes);
    ptr->link = ref(r, 2, K_LINK);
    ptr->type = t;
    ptr->flowCurve = t == 0 ? ref(r, 4, K_CURVE) : -1;
    ptr->qMin = t >= 2 ? num(r, 4) : 0;
    ptr->dhMax = t == 3 ? num(r, 5) : 0;
    ptr->cWeir = t == 3 ? num(r, 6) : 0;
    return 0;
}

EXPORT int pull_Conduit(Conduit *ptr, int i)
{
    int l = obj_by_sub(K_LINK, 0, i);
    Row *r = def_row(K_LINK, l);
    if (!r) return 1;
    ptr->length = num(r, 3);
    ptr->roughness = num(r, 4);
    ptr->barrels = (int)numd(LinkXsect[l], 6, 1.0);
    ptr->n1check = ref(r, 1, K_NODE);
    ptr->n2check = ref(r, 2, K_NODE);
    return 0;
}

EXPORT int pull_Pump(Pump *ptr, int i)
{
    Row *r = def_row(K_LINK, obj_by_sub(K_LINK, 1, i));
    if (!r) return 1;
    ptr->pumpCurve = ref(r, 3, K_CURVE);
    ptr->initSetting = same(item(r, 4), "OFF") ? 0 : 1;
    ptr->yOn = num(r, 5);
    ptr->yOff = num(r, 6);
    return 0;
}

EXPORT int pull_Orifice(Orifice *ptr, int i)
{
    Row *r = def_row(K_LINK, obj_by_sub(K_LINK, 2, i));
    if (!r) return 1;
    ptr->type = keyword(item(r, 3), OrificeTypes);
    ptr->cDisch = num(r, 5);
    ptr->orate = num(r, 7);
    return 0;
}

EXPORT int pull_Weir(Weir *ptr, int i)
{
    Row *r = def_row(K_LINK, obj_by_sub(K_LINK, 3, i));
    if (!r) return 1;
    ptr->type = keyword(item(r, 3), WeirTypes);
    ptr->cDisch1 = num(r, 5);
    ptr->endCon = num(r, 7);
    ptr->cDisch2 = num(r, 8);
    ptr->canSurcharge = yes(r, 9, 1);
    ptr->roadWidth = num(r, 10);
    ptr->roadSurface = r->ntok > 11 ? keyword(item(r, 11), RoadSurfaces) : 0;
    ptr->cdCurve = ref(r, 12, K_CURVE);
    return 0;
}

EXPORT int pull_Outlet(Outlet *ptr, int i)
{
    Row *r = def_row(K_LINK, obj_by_sub(K_LINK, 4, i));
    if (!r) return 1;
    int t = keyword(item(r, 4), OutletTypes);
    ptr->curveType = t % 2;
    ptr->qCurve = t >= 2 ? ref(r, 5, K_CURVE) : -1;
    ptr->qCoeff = t >= 2 ? 0 : num(r, 5);
    ptr->qExpon = t >= 2 ? 0 : num(r, 6);
    return 0;
}

EXPORT int pull_XS(XSection *ptr, int i)
{
    Row *r = i >= 0 && i < nobjs(K_LINK) ? LinkXsect[i] : NULL;
    int s = r ? keyword(item(r, 1), Shapes) : 0;
    double g1 = numd(r, 2, 0.0), g2 = numd(r, 3, 0.0), g3 = numd(r, 4, 0.0), g4 = numd(r, 5, 0.0);
    ptr->type = s;
    ptr->transect = s == IRREGULAR ? ref(r, 2, K_TRANSECT) : s == CUSTOM ? ref(r, 3, K_CURVE) : -1;
    ptr->culvertCode = (int)numd(r, 7, 0.0);
    ptr->yFull = s == 0 || s == IRREGULAR ? 0 : g1;
    ptr->wMax = g2;
    ptr->yBot = s == 2 || s == 5 ? g2 : s == 9 ? g3 : 0;     /* filled depth, bottom width, triangle height */
    ptr->rBot = s == 10 || s == 11 ? g3 : s == 24 ? g2 : 0;  /* bottom/top radius, force main roughness */
    ptr->aBot = s == 5 ? g3 : 0;                            /* trapezoid: left slope */
    ptr->sBot = s == 5 ? (g3 + g4) / 2 : s == 8 && g3 ? 1 / g3 : 0;  /* mean slope; 1/exponent */
    return r ? 0 : 1;
}

EXPORT int pull_Transect(Transect *ptr, int i)
{
    if (i < 0 || i >= nobjs(K_TRANSECT)) return 1;
    Row *nc = Transects[i].nc, *x1 = Transects[i].x1;
    ptr->nleft = numd(nc, 1, 0.0);
    ptr->nright = numd(nc, 2, 0.0);
    ptr->nchannel = numd(nc, 3, 0.0);
    ptr->nstat = Transects[i].n;
    ptr->xleftbank = numd(x1, 3, 0.0);
    ptr->xrightbank = numd(x1, 4, 0.0);
    ptr->xfactor = numd(x1, 8, 0.0);
    ptr->yfactor = numd(x1, 9, 0.0);
    return 0;
}

EXPORT int pull_Curve(Curve *ptr, int i)
{
    if (i < 0 || i >= nobjs(K_CURVE)) return 1;
    ptr->type = Curves[i].type;
    ptr->nsteps = Curves[i].n;
    return 0;
}

EXPORT int pull_Treatment(Treatment *ptr, int i)
{
    Row *r = row(S_TREATMENT, i);
    if (!r) return 1;
    ptr->node = ref(r, 0, K_NODE);
    ptr->pollut = ref(r, 1, K_POLLUT);
    return 0;
}

EXPORT int pull_DWF(DWF *ptr, int i)
{
    Row *r = row(S_DWF, i);
    if (!r) return 1;
    ptr->node = ref(r, 0, K_NODE);
    ptr->pollut = pollutant(r, 1, 0);
    ptr->avg = num(r, 2);
    ptr->pat1 = ref(r, 3, K_PATTERN);
    ptr->pat2 = ref(r, 4, K_PATTERN);
    ptr->pat3 = ref(r, 5, K_PATTERN);
    ptr->pat4 = ref(r, 6, K_PATTERN);
    return 0;
}

EXPORT int pull_UnitHydro(UnitHydNames *ptr, int i)
{
    if (i < 0 || i >= nobjs(K_UNITHYD)) return 1;
    ptr->raingage = UnitHyds[i].gage;
    return 0;
}

EXPORT char *pullCurveID(int curvenum)
{
    return name_of(K_CURVE, curvenum);
}

EXPORT char *pullLinkID(int linknum)
{
    return name_of(K_LINK, linknum);
}

EXPORT char *pullNodeID(int nodenum)
{
    return name_of(K_NODE, nodenum);
}

EXPORT char *pullTransectID(int transnum)
{
    return name_of(K_TRANSECT, transnum);
}

EXPORT char *pullUnitHydID(int uhnnum)
{
    return name_of(K_UNITHYD, uhnnum);
}

EXPORT char *pull_TreatmentExpr(int treatnum)
{
    return treatnum >= 0 && treatnum < nrows(S_TREATMENT) ? TreatExpr[treatnum] : NULL;
}

/* Month m (0 All, 1-12), term r (Short, Medium, Long); type 0 R, 1 T, 2 K, 3-5 Dmax, Drecov,
   Dinit. An undefined month/term has R -1; an unset Dmax, Drecov or Dinit is -1. */
EXPORT double pullUnitHydroValues(int i, int m, int r, int type)
{
    if (i < 0 || i >= nobjs(K_UNITHYD) || m < 0 || m > 12 || r < 0 || r > 2) return -1;
    Row *u = UnitHyds[i].term[m][r];
    if (!u) return type == 0 || type >= 3 ? -1 : 0;
    return numd(u, 3 + type, type >= 3 ? -1 : 0);
}
