/* Stand-in for the native engine library "source5_2": the structures that the C# class SWMM5INP
   passes by reference (src/SWMM5.cs), field for field in the same order and types. */
#ifndef STRUCTS_H
#define STRUCTS_H

typedef struct {
    int FlowUnits;
    int Infilration;
    int LinkOffsets;
    double MinSlope;
    int SweepStartMonth;
    int SweepStartDay;
    int SweepEndMonth;
    int SweepEndDay;
    double DryDays;
    int Report_Step;
    int Wet_Step;
    int Dry_Step;
    double Route_Step;
    int InerDamp;
    int NormFlowLim;
    int ForceMainEq;
    double VariStep;
    double LenStep;
    double MinSurfArea;
    int Max_Trials;
    double HeadTol;
    double SysFlow;
    double LatFlow;
    double MinStep;
    int Threads;
    int Compat;
    int Rule_Step;
    int SurchrgMthd;
} Options;

typedef struct {
    int tseries;
    int tfile;
    int windtype;
    double snotmp;
    double tipm;
    double rnm;
    double elev;
    double anglat;
    double dtlong;
} Temperature;

typedef struct {
    int tseries;
    int dryonly;
    int recoverypat;
} Evaporation;

typedef struct {
    double porosity;
    double wiltingPoint;
    double fieldCapacity;
    double conductivity;
    double conductSlope;
    double tensionSlope;
    double upperEvapFrac;
    double lowerEvapDepth;
    double lowerLossCoeff;
    double bottomElev;
    double waterTableElev;
    double upperMoisture;
} Aquifer;

typedef struct {
    int sub;
    int aquifer;
    int node;
    double surfElev;
    double LatCoeffA1;
    double LatCoeffB1;
    double LatCoeffA2;
    double LatCoeffB2;
    double LatCoeffA3;
    double fixedDepth;
    double nodeElev;
    double bottomElev;
    double waterTableElev;
    double upperMoisture;
} Groundwater;

typedef struct {
    double dim1;
    double dim2;
    double dim3;
    double dim4;
} Backdrop;

typedef struct {
    int nodes;
    int Jnodes;
    int Onodes;
    int Dnodes;
    int Snodes;
} numNodes;

typedef struct {
    int links;
    int Clinks;
    int Plinks;
    int Orlinks;
    int Wlinks;
    int Olinks;
} numLinks;

typedef struct {
    int type;
    int subIndex;
    double invertElev;
    double initDepth;
    double fullDepth;
    double surDepth;
    double pondedArea;
    int inflow;
    int constit;
    int TimeSeriesIndex;
    int Itype;
    double FlowFactorC;
    double FlowFactorS;
    double baseline;
    int basepat;
    int rdii;
    int UnitHydIndex;
    double sewerA;
} SWMMNode;

typedef struct {
    int type;
    char hasFlapGate;
    double fixedStage;
    int tideCurve;
    int stageSeries;
    int routeTo;
} Outfall;

typedef struct {
    int type;
    int subIndex;
    int node1;
    int node2;
    double offset1;
    double offset2;
    double q0;
    double qLimit;
    double cLossInlet;
    double cLossOutlet;
    double cLossAvg;
    double seepRate;
    int hasFlapGate;
} Link;

typedef struct {
    double length;
    double roughness;
    int barrels;
    int n1check;
    int n2check;
} Conduit;

typedef struct {
    int pumpCurve;
    double initSetting;
    double yOn;
    double yOff;
} Pump;

typedef struct {
    int type;
    double cDisch;
    double orate;
} Orifice;

typedef struct {
    int type;
    double cDisch1;
    double cDisch2;
    double endCon;
    int canSurcharge;
    double roadWidth;
    int roadSurface;
    int cdCurve;
} Weir;

typedef struct {
    int curveType;
    double qCoeff;
    double qExpon;
    int qCurve;
} Outlet;

typedef struct {
    int type;
    int transect;
    int culvertCode;
    double yFull;
    double wMax;
    double yBot;
    double rBot;
    double sBot;
    double aBot;
} XSection;

typedef struct {
    double nleft;
    double nright;
    double nchannel;
    int nstat;
    double xleftbank;
    double xrightbank;
    double xfactor;
    double yfactor;
} Transect;

typedef struct {
    int nLinks;
} Profile;

typedef struct {
    int type;
} Pattern;

typedef struct {
    int tSeries;
    int rainType;
    int rainInterval;
    int rainUnits;
    double snowFactor;
} Raingage;

typedef struct {
    int nsteps;
    double lastDate;
} TimeSeries;

typedef struct {
    int node;
    int pollut;
    double avg;
    int pat1;
    int pat2;
    int pat3;
    int pat4;
} DWF;

typedef struct {
    int units;
    double pptConcen;
    double gwConcen;
    double rdiiConcen;
    double kDecay;
    int snowOnly;
    int coPollut;
    double coFraction;
    double dwfConcen;
    double initConcen;
    int Ntoks;
} Pollute;

typedef struct {
    double sweepInt;
    double sweepRem;
    double lastSweep;
} LandUse;

typedef struct {
    int LandUseIndex;
    int Poll;
    int func;
    double Coeff1;
    double Coeff2;
    double Coeff3;
    int PerUnit;
} BuildUp;

typedef struct {
    int LandUseIndex;
    int Poll;
    int func;
    double Coeff1;
    double Coeff2;
    double SweepRmv1;
    double BmpRmv1;
} WashOff;

typedef struct {
    double X1;
    double Y1;
    double X2;
    double Y2;
    int Units;
} Map;

typedef struct {
    int Raingage;
    double x;
    double y;
} Symbol;

typedef struct {
    int subcatch;
    double Plowdhmin;
    double Impvdhmin;
    double Pervdhmin;
    double Plowdhmax;
    double Impvdhmax;
    double Pervdhmax;
    double Plowtbase;
    double Impvtbase;
    double Pervtbase;
    double Plowfwfrac;
    double Impvfwfrac;
    double Pervfwfrac;
    double Plowwsnow;
    double Impvwsnow;
    double Pervwsnow;
    double Plowfwnow;
    double Impvfwnow;
    double Pervfwnow;
    double snn;
    double Impvsi;
    double Pervsi;
    double weplow;
    double sfrac0;
    double sfrac1;
    double sfrac2;
    double sfrac3;
    double sfrac4;
} Snowpack;

typedef struct {
    int subcatch;
    int type;
} GWF;

typedef struct {
    int Subcatch;
    int LandUse;
    double pct;
} Coverage;

typedef struct {
    int Subcatch;
    int Pollut;
    double Bu;
} Loading;

typedef struct {
    int node;
    int pollut;
} Treatment;

typedef struct {
    int raingage;
} UnitHydNames;

typedef struct {
    int index;
    int section;
} Description;

typedef struct {
    int gage;
    int outlet;
    int outtype;
    double width;
    double area;
    double fracImperv;
    double slope;
    double curbLength;
    double NImperv;
    double NPerv;
    double SImperv;
    double SPerv;
    double PctZero;
    int routeTo1;
    int routeTo2;
    int RouteTo3;
    double fOutlet1;
    double fOutlet2;
    double fOutlet3;
    double MaxRate;
    double MinRate;
    double decay;
    double MaxInfil;
    double Suction;
    double Ksat;
    double IMD;
    double curveNum;
    double dryTime;
    int GroundwaterFlag;
    int nPervPattern;
    int dStorePattern;
    int infilPattern;
} Subcatch;

typedef struct {
    double fEvap;
    double aConst;
    double aCoeff;
    double aExpon;
    int aCurve;
} Storage;

typedef struct {
    int type;
    double surfThickness;
    double surfVoidFrac;
    double surfRoughness;
    double surfSurfSlope;
    double surfSideSlope;
    double soilThickness;
    double soilPorosity;
    double soilFieldCap;
    double soilWiltPoint;
    double soilKSat;
    double soilKSlope;
    double soilSuction;
    double storageThickness;
    double storageVoidFrac;
    double storageKSat;
    double storageClogFactor;
    double pavementThickness;
    double pavementVoidFrac;
    double pavementImpervFrac;
    double pavementKSat;
    double pavementClogFactor;
    double drainCoeff;
    double drainExpon;
    double drainOffset;
    double drainDelay;
    double drainMatThickness;
    double drainMatVoidFrac;
    double drainMatRoughness;
} LID_Control;

typedef struct {
    int subcatch;
    int LIDC;
    int num;
    double area;
    double width;
    double initSat;
    double fromImp;
    double toPerv;
    int drainToSub;
    int drainToNode;
    double fromPerv;
} LID_Usage;

typedef struct {
    int type;
    int nsteps;
} Curve;

typedef struct {
    double X;
    double Y;
    int type;
    double date;
    int year;
    int month;
    int day;
    int hour;
    int minute;
    int seconds;
} TableData;

typedef struct {
    double x;
    double y;
    int AnchorNode;
    double FontVal1;
    double FontVal2;
    double FontVal3;
} Labels;

typedef struct {
    int link;
    int type;
    int flowCurve;
    double qMin;
    double dhMax;
    double cWeir;
} Divider;

typedef struct {
    int modeRF;
    int modeHS;
    int modeRO;
    int modeRD;
    int modeIF;
    int modeOF;
} FileData;
#endif
