/* Stand-in for the native engine library "source5_2" that the C# class SWMM5INP calls.
   Group C: the conveyance network (nodes, links, cross sections, transects, inflows,
   DWF, RDII, treatment, curves, unit hydrographs, coordinates, vertices, polygons). */
#include <stdlib.h>
#include <string.h>
#include "engine.h"

void check_network(void)
{
}

int curve_point(TableData *p, int curve, int k)
{
    return 1;
}

EXPORT int NumOfNodes(numNodes *nnodes)
{
    return 0;
}

EXPORT void NumberOfLinks(numLinks *nlinks)
{
}

EXPORT int NumVertices(void)
{
    return 0;
}

EXPORT int NumPolygons(void)
{
    return 0;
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
    return 0;
}

EXPORT int NumDWF(void)
{
    return 0;
}

EXPORT int NumUnitHydro(void)
{
    return nobjs(K_UNITHYD);
}

EXPORT int NumUH(void)
{
    return 0;
}

EXPORT void pull_Node(SWMMNode *ptr, int i)
{
}

EXPORT void pull_Link(Link *ptr, int i)
{
}

EXPORT double xCoordNode(int i)
{
    return 0.0;
}

EXPORT double yCoordNode(int i)
{
    return 0.0;
}

EXPORT char *IDVertNode(int i)
{
    return NULL;
}

EXPORT double xVertNode(int i)
{
    return 0.0;
}

EXPORT double yVertNode(int i)
{
    return 0.0;
}

EXPORT char *IDPoly(int i)
{
    return NULL;
}

EXPORT double xPoly(int i)
{
    return 0.0;
}

EXPORT double yPoly(int i)
{
    return 0.0;
}

EXPORT double transElevationStation(int i, int j, int type)
{
    return 0.0;
}

EXPORT int findIndex(int i, int type)
{
    return 0;
}

EXPORT int findInflowBaseline(int i)
{
    return 0;
}

EXPORT int pull_Outfall(Outfall *ptr, int i)
{
    return 0;
}

EXPORT int pull_Storage(Storage *ptr, int i)
{
    return 0;
}

EXPORT int pull_Divider(Divider *ptr, int i)
{
    return 0;
}

EXPORT int pull_Conduit(Conduit *ptr, int i)
{
    return 0;
}

EXPORT int pull_Pump(Pump *ptr, int i)
{
    return 0;
}

EXPORT int pull_Orifice(Orifice *ptr, int i)
{
    return 0;
}

EXPORT int pull_Weir(Weir *ptr, int i)
{
    return 0;
}

EXPORT int pull_Outlet(Outlet *ptr, int i)
{
    return 0;
}

EXPORT int pull_XS(XSection *ptr, int i)
{
    return 0;
}

EXPORT int pull_Transect(Transect *ptr, int i)
{
    return 0;
}

EXPORT int pull_Curve(Curve *ptr, int i)
{
    return 0;
}

EXPORT int pull_Treatment(Treatment *ptr, int i)
{
    return 0;
}

EXPORT int pull_DWF(DWF *ptr, int i)
{
    return 0;
}

EXPORT int pull_UnitHydro(UnitHydNames *ptr, int i)
{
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
    return NULL;
}

EXPORT double pullUnitHydroValues(int i, int m, int r, int type)
{
    return 0.0;
}
