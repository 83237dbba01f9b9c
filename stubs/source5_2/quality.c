/* Stand-in for the native engine library "source5_2" that the C# class SWMM5INP calls.
   Pollutants, land uses, buildup, washoff, control rules, tags, labels, symbols
   and profiles. */
#include <stdlib.h>
#include <string.h>
#include "engine.h"

/* Keyword lists in the order of the C# name lists. */
static const char *const Units[] = { "MG/L", "UG/L", "#/L", NULL };
static const char *const YesNo[] = { "NO", "YES", NULL };
static const char *const BuildupFuncs[] = { "NONE", "POW", "EXP", "SAT", "EXT", NULL };
static const char *const PerUnits[] = { "AREA", "CURB", NULL };
static const char *const WashoffFuncs[] = { "NONE", "EXP", "RC", "EMC", NULL };
static const char *const TagTypes[] = { "Gage", "Subcatch", "Node", "Link", NULL };
static const int TagKinds[] = { K_GAGE, K_SUBCATCH, K_NODE, K_LINK };
static const char *const RuleWords[] = { "RULE", "IF", "THEN", "ELSE", "AND", "OR", "PRIORITY",
    "VARIABLE", "EXPRESSION", NULL };

/* A label line: X Y "text" [anchor] ["font" size bold italic]. The anchor is there when the
   line has 4 items or at least 8. */
static int label_font(Row *r)
{
    return r->ntok == 4 || r->ntok >= 8 ? 4 : 3;
}

/* A label's bold and italic flags may be written YES/NO or as numbers. */
static double flag(Row *r, int k)
{
    int yes = k < r->ntok ? keyword(r->tok[k], YesNo) : -1;
    return yes >= 0 ? yes : num(r, k);
}

/* Buildup and washoff rows: land use, pollutant, function keyword, coefficients. */
static void check_loads(int section, int n, const char *const funcs[])
{
    for (int i = 0; i < nrows(section); i++) {
        Row *r = row(section, i);
        if (!need(r, n)) continue;
        check_ref(r, 0, K_LANDUSE);
        check_ref(r, 1, K_POLLUT);
        int f = check_key(r, 2, funcs);
        if (section == S_BUILDUP) {
            check_nums(r, 3, 5);
            if (f == 4) check_ref(r, 5, K_TSERIES);   /* EXT: C3 names a time series */
            else check_num(r, 5);
            check_key(r, 6, PerUnits);
        } else
            check_nums(r, 3, 7);
    }
}

void check_quality(void)
{
    for (int i = 0; i < nrows(S_POLLUTANTS); i++) {
        Row *r = row(S_POLLUTANTS, i);
        if (!need(r, 6)) continue;
        check_key(r, 1, Units);
        check_nums(r, 2, 6);
        if (r->ntok > 6) check_key(r, 6, YesNo);
        if (r->ntok > 7 && strcmp(r->tok[7], "*")) check_ref(r, 7, K_POLLUT);
        check_nums(r, 8, 11);
    }
    for (int i = 0; i < nrows(S_LANDUSES); i++) check_nums(row(S_LANDUSES, i), 1, 4);
    check_loads(S_BUILDUP, 7, BuildupFuncs);
    check_loads(S_WASHOFF, 5, WashoffFuncs);
    for (int i = 0; i < nrows(S_CONTROLS); i++) check_key(row(S_CONTROLS, i), 0, RuleWords);
    for (int i = 0; i < nrows(S_TAGS); i++) {
        Row *r = row(S_TAGS, i);
        if (!need(r, 3)) continue;
        int t = check_key(r, 0, TagTypes);
        if (t >= 0) check_ref(r, 1, TagKinds[t]);
    }
    for (int i = 0; i < nrows(S_LABELS); i++) {
        Row *r = row(S_LABELS, i);
        if (!need(r, 3)) continue;
        check_nums(r, 0, 2);
        int k = label_font(r);
        if (k == 4 && *unquote(r->tok[3])) check_ref(r, 3, K_NODE);
        check_num(r, k + 1);
        for (int j = k + 2; j <= k + 3; j++)
            if (j < r->ntok && keyword(r->tok[j], YesNo) < 0) check_num(r, j);
    }
    for (int i = 0; i < nrows(S_SYMBOLS); i++) {
        Row *r = row(S_SYMBOLS, i);
        if (!need(r, 3)) continue;
        check_ref(r, 0, K_GAGE);
        check_nums(r, 1, 3);
    }
    for (int i = 0; i < nrows(S_PROFILES); i++) {
        Row *r = row(S_PROFILES, i);
        if (!need(r, 2)) continue;
        for (int k = 1; k < r->ntok; k++) check_ref(r, k, K_LINK);
    }
}

EXPORT int NumTags(void)
{
    return nrows(S_TAGS);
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
    return nrows(S_BUILDUP);
}

EXPORT int NumWashOff(void)
{
    return nrows(S_WASHOFF);
}

EXPORT int NumLabel(void)
{
    return nrows(S_LABELS);
}

EXPORT int NumSymbols(void)
{
    return nrows(S_SYMBOLS);
}

EXPORT int NumProfiles(void)
{
    return nrows(S_PROFILES);
}

EXPORT int NumControls(void)
{
    return nrows(S_CONTROLS);
}

EXPORT char *pull_TagStr(int i, int val)
{
    Row *r = row(S_TAGS, i);
    return r && val >= 0 && val < r->ntok && val < 3 ? r->tok[val] : NULL;
}

EXPORT int pull_Pollute(Pollute *ptr, int i)
{
    Row *r = def_row(K_POLLUT, i);
    if (!r) return 1;
    int units = r->ntok > 1 ? keyword(r->tok[1], Units) : 0;
    ptr->units = units < 0 ? 0 : units;
    ptr->pptConcen = num(r, 2);
    ptr->gwConcen = num(r, 3);
    ptr->rdiiConcen = num(r, 4);
    ptr->kDecay = num(r, 5);
    ptr->snowOnly = r->ntok > 6 && keyword(r->tok[6], YesNo) == 1;
    ptr->coPollut = r->ntok > 7 ? find(K_POLLUT, r->tok[7]) : -1;
    ptr->coFraction = num(r, 8);
    ptr->dwfConcen = num(r, 9);
    ptr->initConcen = num(r, 10);
    ptr->Ntoks = r->ntok;
    return 0;
}

EXPORT int pull_LandUse(LandUse *ptr, int i)
{
    Row *r = def_row(K_LANDUSE, i);
    if (!r) return 1;
    ptr->sweepInt = num(r, 1);
    ptr->sweepRem = num(r, 2);
    ptr->lastSweep = num(r, 3);
    return 0;
}

EXPORT int pull_BuildUp(BuildUp *ptr, int i)
{
    Row *r = row(S_BUILDUP, i);
    if (!r || r->ntok < 3) return 1;
    ptr->LandUseIndex = find(K_LANDUSE, r->tok[0]);
    ptr->Poll = find(K_POLLUT, r->tok[1]);
    ptr->func = keyword(r->tok[2], BuildupFuncs);
    ptr->Coeff1 = num(r, 3);
    ptr->Coeff2 = num(r, 4);
    ptr->Coeff3 = ptr->func == 4 && r->ntok > 5 ? find(K_TSERIES, r->tok[5]) : num(r, 5);
    ptr->PerUnit = r->ntok > 6 ? keyword(r->tok[6], PerUnits) : 0;
    return 0;
}

EXPORT int pull_WashOff(WashOff *ptr, int i)
{
    Row *r = row(S_WASHOFF, i);
    if (!r || r->ntok < 3) return 1;
    ptr->LandUseIndex = find(K_LANDUSE, r->tok[0]);
    ptr->Poll = find(K_POLLUT, r->tok[1]);
    ptr->func = keyword(r->tok[2], WashoffFuncs);
    ptr->Coeff1 = num(r, 3);
    ptr->Coeff2 = num(r, 4);
    ptr->SweepRmv1 = num(r, 5);
    ptr->BmpRmv1 = num(r, 6);
    return 0;
}

EXPORT int pull_Label(Labels *ptr, int i)
{
    Row *r = row(S_LABELS, i);
    if (!r) return 1;
    int k = label_font(r);
    ptr->x = num(r, 0);
    ptr->y = num(r, 1);
    ptr->AnchorNode = k == 4 ? find(K_NODE, r->tok[3]) : -1;
    ptr->FontVal1 = num(r, k + 1);
    ptr->FontVal2 = flag(r, k + 2);
    ptr->FontVal3 = flag(r, k + 3);
    return 0;
}

EXPORT int pull_Symbol(Symbol *ptr, int i)
{
    Row *r = row(S_SYMBOLS, i);
    if (!r) return 1;
    ptr->Raingage = find(K_GAGE, r->tok[0]);
    ptr->x = num(r, 1);
    ptr->y = num(r, 2);
    return 0;
}

EXPORT int pull_Profile(Profile *ptr, int i)
{
    Row *r = row(S_PROFILES, i);
    if (!r) return 1;
    ptr->nLinks = r->ntok - 1;
    return 0;
}

EXPORT char *pull_Control(int i)
{
    Row *r = row(S_CONTROLS, i);
    return r ? r->text : NULL;
}

EXPORT char *pullPolluteID(int pollutnum)
{
    return pollutnum == -1 ? "FLOW" : name_of(K_POLLUT, pollutnum);
}

EXPORT char *pullLandUseID(int lunum)
{
    return name_of(K_LANDUSE, lunum);
}

EXPORT char *pullProfileLinks(int profnum, int linknum)
{
    Row *r = row(S_PROFILES, profnum);
    return r && linknum >= 0 && linknum + 1 < r->ntok ? r->tok[linknum + 1] : NULL;
}

EXPORT char *pullLabelVals(int labnum, int type)
{
    Row *r = row(S_LABELS, labnum);
    if (!r || type < 0 || type > 1) return NULL;
    int k = type == 0 ? 2 : label_font(r);
    return k < r->ntok ? unquote(r->tok[k]) : "";
}

EXPORT char *pullProfileID(int profnum)
{
    Row *r = row(S_PROFILES, profnum);
    return r ? r->tok[0] : NULL;
}
