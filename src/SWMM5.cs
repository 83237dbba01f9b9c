/*
 * Holds value records for model input data, scans a text report for error codes in set ranges, and
 * reads a simulation's binary results file. SWMM5OUT needs a fixed order of calls:
 * ReadOutputVariables, or IsValidFile, which calls it, reads six integers at the end of the file
 * and seven at its start, then works out the byte size of one reporting period. Every later read
 * computes a file position from those values. Read* methods open and close the file on each call,
 * while Seek* methods reuse a reader that OutOpen opened beforehand and that OutClose closes
 * afterwards.
 */
using System;
using System.IO;
using System.Windows.Forms;


namespace EvnoMex
{

 public partial class SWMM5INP
 {
  /// <summary>
  /// Like every record here, this is a struct, so assigning it to another variable copies all
  /// fields: a change made through the copy leaves the original unchanged, and a new instance
  /// starts with every number at zero and every string null.
  /// </summary>
  public  struct Options
  {
   public int   FlowUnits;
   public int   Infilration;
   public int   LinkOffsets;
   public double MinSlope;
   public int SweepStartMonth;
   public int SweepStartDay;
   public int SweepEndMonth;
   public int SweepEndDay;
   public double DryDays;
   public int Report_Step;
   public int Wet_Step;
   public int Dry_Step;
   public double Route_Step;
   public int InerDamp;
   public int NormFlowLim;
   public int ForceMainEq;
   public double VariStep;
   public double LenStep;
   public double  MinSurfArea;
   public int Max_Trials;
   public double HeadTol;
   public double SysFlow;
   public double LatFlow;
   public double MinStep;
   public int Threads;
   public int Compat;
   public int Rule_Step;
   public int SurchrgMthd;
  }
  public  struct Temperature
  {
   public int tseries;
   public int tfile;
   public int windtype;
   public double snotmp;
   public double tipm;
   public double rnm;
   public double elev;
   public double anglat;
   public double dtlong;
  }
  public  struct Evaporation
  {
   public int   tseries;
   public int   dryonly;
   public int   recoverypat;
  }
  public  struct Aquifer
  {
   public double  porosity;
   public double  wiltingPoint;
   public double  fieldCapacity;
   public double  conductivity;
   public double  conductSlope;
   public double  tensionSlope;
   public double  upperEvapFrac;
   public double  lowerEvapDepth;
   public double  lowerLossCoeff;
   public double  bottomElev;
   public double  waterTableElev;
   public double  upperMoisture;
  }
  public  struct Groundwater
  {
   public int sub;
   public int aquifer;
   public int node;
   public double surfElev;
   public double LatCoeffA1;
   public double LatCoeffB1;
   public double LatCoeffA2;
   public double LatCoeffB2;
   public double LatCoeffA3;
   public double fixedDepth;
   public double nodeElev;
   public double bottomElev;
   public double waterTableElev;
   public double upperMoisture;
  }
  public  struct Backdrop
  {
   public double  dim1;
   public double  dim2;
   public double  dim3;
   public double  dim4;
  }
  public struct numNodes
  {
   public  int  nodes;
   public  int  Jnodes;
   public  int  Onodes;
   public  int  Dnodes;
   public  int  Snodes;
  }
  public struct numLinks
  {
   public int links;
   public int Clinks;
   public int Plinks;
   public int Orlinks;
   public int Wlinks;
   public int Olinks;
  }
  public struct SWMMNode
  {
   public int      type;
   public int      subIndex;
   public double  invertElev;
   public double  initDepth;
   public double  fullDepth;
   public double  surDepth;
   public double  pondedArea;
   public int      inflow;
   public int      constit;
   public int      TimeSeriesIndex;
   public int      Itype;
   public double  FlowFactorC;
   public double  FlowFactorS;
   public double  baseline;
   public int      basepat;
   public int      rdii;
   public int      UnitHydIndex;
   public double  sewerA;
  }
  /// <summary>
  /// Unlike the numeric records, this mixes strings and coordinates, so a default instance has null
  /// strings that must be checked before calling string methods on them.
  /// </summary>
  public struct NodeData
  {
   public string sType;
   public double x;
   public double y;
   public string OSType;
   public string SSType;
   public string DSType;
   public string stageName;
   public string routeName;
   public string linkName;
  }
  public  struct Outfall
  {
   public int      type;
   public char    hasFlapGate;
   public double  fixedStage;
   public int      tideCurve;
   public int      stageSeries;
   public int  routeTo;
  }
  public  struct Link
  {
   public int      type;
   public int      subIndex;
   public int      node1;
   public int      node2;
   public double  offset1;
   public double  offset2;
   public double  q0;
   public double  qLimit;
   public double  cLossInlet;
   public double  cLossOutlet;
   public double  cLossAvg;
   public double  seepRate;
   public int   hasFlapGate;
  }
  public  struct LinkData
  {
   public string  sType;
   public string  node1ID;
   public string node2ID;
   public string    Wtype;
   public string    Ortype;
   public string    Otype;
   public string pumpSCurve;
   public string curveSType;
   public string  xsType;
   public double x;
   public double y;

  }
  public  struct Conduit
  {
   public double  length;
   public double  roughness;
   public int   barrels;
   public int n1check;
   public int n2check;
  }
  public  struct Pump
  {
   public int    pumpCurve;
   public double initSetting;
   public double yOn;
   public double yOff;
  }
  public  struct Orifice
  {
   public int    type;
   public double cDisch;
   public double orate;
  }
  public  struct Weir
  {
   public int    type;
   public double cDisch1;
   public double cDisch2;
   public double endCon;
   public int canSurcharge;
   public double roadWidth;
   public int    roadSurface;
   public int    cdCurve;
  }
  public  struct Outlet
  {
   public int    curveType;
   public double qCoeff;
   public double qExpon;
   public int    qCurve;
  }
  public  struct XSection
  {
   public int   type;
   public int   transect;
   public int   culvertCode;
   public double yFull;
   public double wMax;
   public double yBot;
   public double rBot;
   public double sBot;
   public double aBot;

  }
  public struct Transect
  {
   public double  nleft;
   public double  nright;
   public double  nchannel;
   public int    nstat;
   public double  xleftbank;
   public double  xrightbank;
   public double  xfactor;
   public double  yfactor;
  }
  public  struct Profile
  {
   public int nLinks; 
  }
  public  struct Pattern
  {
   public  int  type;
  }
  /// <summary>
  /// With no explicit values the members number 0 to 3 in declaration order, so MONTHLY is 0 and
  /// WEEKEND is 3; reordering them changes any stored integer that uses them.
  /// </summary>
  public enum patternTypes { MONTHLY, DAILY, HOURLY, WEEKEND }
  public  struct Raingage
  {
   public int    tSeries;
   public int    rainType;
   public int    rainInterval;
   public int    rainUnits;
   public double snowFactor;
  }
  public  struct TimeSeries
  {
   public int    nsteps;
   public double lastDate;
  }
  public  struct DWF
  {
   public int node;
   public int pollut;
   public double avg;
   public int  pat1;
   public int  pat2;
   public int  pat3;
   public int  pat4;
  }
  public  struct Pollute
  {
   public int units;
   public double  pptConcen;
   public double  gwConcen;
   public double  rdiiConcen;
   public double  kDecay;
   public int    snowOnly;
   public int    coPollut;
   public double coFraction;
   public double  dwfConcen;
   public double  initConcen;
   public int    Ntoks;
  }
  public  struct LandUse
  {
   public double sweepInt;
   public double sweepRem;
   public double lastSweep;
  }
  public  struct BuildUp
  {
   public int   LandUseIndex;
   public int   Poll;
   public int   func;
   public double  Coeff1;
   public double  Coeff2;
   public double  Coeff3;
   public int   PerUnit;
  }
  public  struct WashOff
  {
   public int LandUseIndex;
   public int Poll;
   public int func;
   public double Coeff1;
   public double Coeff2;
   public double SweepRmv1;
   public double BmpRmv1;
  }
  public  struct Map
  {
   public double X1;
   public double Y1;
   public double X2;
   public double Y2;
   public int   Units;
  }
  public  struct Symbol
  {
   public int   Raingage;
   public double  x;
   public double  y;
  }
  public  struct Snowpack
  {
   public int subcatch;
   public double Plowdhmin;
   public double Impvdhmin;
   public double Pervdhmin;
   public double Plowdhmax;
   public double Impvdhmax;
   public double Pervdhmax;
   public double Plowtbase;
   public double Impvtbase;
   public double Pervtbase;
   public double Plowfwfrac;
   public double Impvfwfrac;
   public double Pervfwfrac;
   public double Plowwsnow;
   public double Impvwsnow;
   public double Pervwsnow;
   public double Plowfwnow;
   public double Impvfwnow;
   public double Pervfwnow;
   public double snn;
   public double Impvsi;
   public double Pervsi;
   public double weplow;
   public double sfrac0;
   public double sfrac1;
   public double sfrac2;
   public double sfrac3;
   public double sfrac4;
  }
  public struct Controls
  {
  public  string RuleLine;
  }
  public  struct GWF
  {
   public int    subcatch;
   public int    type;
  }
  public   struct Coverage
  {
   public int Subcatch;
   public int LandUse;
   public double pct;
  } 
  public  struct Loading
  {
   public int    Subcatch;
   public int    Pollut;
   public double Bu;
  }
  public struct Treatment
  {
   public int node;
   public int pollut;
  }
  public struct UnitHydNames
  {
   public int raingage ;
  }
  public struct Description
  {
    public int index;
    public int section;
  }
  public  struct Subcatch
  {
   public int     gage;
   public int     outlet;
   public int     outtype;
   public double    width;
   public double    area;
   public double    fracImperv;
   public double    slope;
   public double    curbLength;
   public double   NImperv;
   public double   NPerv;
   public double   SImperv;
   public double   SPerv;
   public double   PctZero;
   public int     routeTo1;
   public int     routeTo2;
   public int     RouteTo3;
   public double  fOutlet1;
   public double  fOutlet2;
   public double  fOutlet3;
   public double  MaxRate;
   public double  MinRate;
   public double  decay;
   public double    MaxInfil;
   public double    Suction;
   public double    Ksat;
   public double    IMD;
   public double    curveNum;
   public double    dryTime;
   public int       GroundwaterFlag;
   public int     nPervPattern;
   public int     dStorePattern;
   public int    infilPattern;
  }
  public  struct  Storage
  {
   public double   fEvap;
   public double   aConst;
   public double   aCoeff;
   public double   aExpon;
   public int aCurve;
  }
  public  struct LID_Control
  {
    public int   type;
    public double surfThickness;
    public double surfVoidFrac;
    public double surfRoughness;
    public double surfSurfSlope;
    public double surfSideSlope;
    public double soilThickness;
    public double soilPorosity;
    public double soilFieldCap;
    public double soilWiltPoint;
    public double soilKSat;
    public double soilKSlope;
    public double soilSuction;
    public double storageThickness;
    public double storageVoidFrac;
    public double storageKSat;
    public double storageClogFactor;
    public double pavementThickness;
    public double pavementVoidFrac;
    public double pavementImpervFrac;
    public double pavementKSat;
    public double pavementClogFactor;
    public double drainCoeff;
    public double drainExpon;
    public double drainOffset;
    public double drainDelay;
    public double drainMatThickness;
    public double drainMatVoidFrac;
    public double drainMatRoughness;

  }
  public  struct LID_Usage
  {
   public int    subcatch;
   public int       LIDC;
   public int    num;
   public double  area;
   public double  width;
   public double  initSat;
   public double  fromImp;
   public double  toPerv;
   public int    drainToSub;
   public int    drainToNode;
   public double   fromPerv;
  }
  public  struct Curve
  {
   public int   type;
   public int   nsteps;
  }
  public  struct TableData
  {
   public double  X;
   public double  Y;
   public int    type;
   public double date;
   public int year;
   public int month;
   public int day;
   public int hour;
   public int minute;
   public int seconds;
  }
  public  struct Event
  {
    public string eStartDate;
    public string eStartTime;
    public string eEndDate;
    public string eEndTime;
  }
  public  struct Labels
  {
  public   double x;
  public   double y;
  public  int AnchorNode;
  public  double FontVal1;
  public  double FontVal2;
  public  double FontVal3;
  }
  public  struct Divider
  {
   public int   link;
   public int    type;
   public int    flowCurve;
   public double  qMin;
   public double  dhMax;
   public double  cWeir;
  }

  public  struct FileData
  {
   public int  modeRF;
   public int  modeHS;
   public int  modeRO;
   public int  modeRD;
   public int  modeIF;
   public int  modeOF;
  }
  /// <summary>
  /// Number of sections; each Tokens array holds one entry per section.
  /// </summary>
  public   static readonly int nTokens = 54;

  /// <summary>
  /// Index 0 holds "5.0" and index 1 holds "5.1"; being readonly stops reassignment of the array,
  /// but not changes to its elements.
  /// </summary>
  public  static readonly string[] sVersions = { "5.0", "5.1" };

  /// <summary>
  /// Returns true as soon as one line carries an error code in the listed ranges, and false for a
  /// missing file or when no line matches. For example, the line "  ERROR 205: x" has "ERROR" at
  /// index 2 and "205" at index 8, which falls in 200–206, so the method returns true.
  /// </summary>
  public  bool RptCriticalErrors(string fN)
  {
   System.Int32 nErrorCode;
   bool anyErrorsFound = false;
   if (File.Exists(fN))
   {
    // The using block closes the reader even when the early break or an exception leaves the loop.
    using (StreamReader sr = new StreamReader(fN))
    {
     // Peek returns -1 at end of stream, so the loop stops after the last line without ReadLine
     // returning null.
     while (sr.Peek() >= 0)
     {
      string sLine = sr.ReadLine(); 
      // Needs more than 11 characters so that both substrings below, which reach index 10, stay
      // inside the line.
      if (sLine.Length > 11)
      {
       if (sLine.Substring(2, 5).Equals("ERROR"))
       {
        // The three characters after "ERROR " must be digits; text such as "abc" makes
        // Convert.ToInt32 throw a FormatException, which this method does not catch.
        nErrorCode = Convert.ToInt32(sLine.Substring(8, 3));
        // The ranges are inclusive; the gap values 207, 222–232 and 312–400 are not counted, so a
        // report with only those codes returns false.
        if ((200 <= nErrorCode && nErrorCode <= 206) || (208 <= nErrorCode && nErrorCode <= 221) || (233 <= nErrorCode && nErrorCode <= 311) || (401 <= nErrorCode && nErrorCode <= 405) ) 
        {
         anyErrorsFound = true;
         // Stops at the first match, so later lines are not read.
         break;
        }
       }
      }
     }
    }
   }
   return anyErrorsFound;
  }

 }  // end of SWMM5INP class 



 


/// <summary>
/// Reads a binary results file by absolute byte positions. No method checks that an index or time
/// step is in range, so a value out of range seeks outside the intended record and returns whatever
/// bytes are there, or throws at end of file.
/// </summary>
public  class SWMM5OUT
  {
   /// <summary>
   /// Path given to the constructor; each OutOpen call opens this file again from scratch.
   /// </summary>
   string fileName;
   /// <summary>
   /// Wraps outData; closing it through OutClose also closes the underlying FileStream.
   /// </summary>
   System.IO.BinaryReader br;
   System.IO.FileStream outData;

   /// <summary>
   /// These six integers come from the last 24 bytes of the file and are set only by
   /// ReadOutputVariables.
   /// </summary>
   int IDStartPos;
   /// <summary>
   /// Read from the file but not used by any method in this class.
   /// </summary>
   int InputStartPos;
   int OutputStartPos;
   /// <summary>
   /// Number of reporting periods stored after OutputStartPos; it sizes the arrays in
   /// ReadAllTimeSteps and ReadAllTimeSeriesData.
   /// </summary>
   int Nperiods;
   int ErrorCode;
   /// <summary>
   /// Compared with MagicStart in IsValidFile; the two must be equal for the file to pass.
   /// </summary>
   int MagicNumber;
   int MagicStart;
   int versionnum;
   int flowunits;
   /// <summary>
   /// Object counts taken from the header; they size the name arrays and the per-period layout.
   /// </summary>
   int nSub;
   int nNode;
   int nLink;
   int nPollut;
   /// <summary>
   /// Bytes in one reporting period: an 8-byte date, then 4 bytes for each value of every object,
   /// plus 15 further values.
   /// </summary>
   int Offset1;
   /// <summary>
   /// Values per object in each period: a fixed count plus one value per pollutant.
   /// </summary>
   int nSubVals;
   int nNodeVals;
   int nLinkVals;

   /// <summary>
   /// Null until ReadObjectNames runs.
   /// </summary>
   string[] SubNames;
   string[] NodeNames;
   string[] LinkNames;
   string[] PollutNames;

   /// <summary>
   /// Holds only the most recent failure message and is never cleared once set after construction.
   /// </summary>
   string ErrorMsg;
   /// <summary>
   /// Set to true only after ReadOutputVariables succeeds; IsValidFile uses it to avoid reading the
   /// file twice.
   /// </summary>
   bool okVariables;

   //*********************
   // Constructor
   //*********************
   public SWMM5OUT(string fN)
   {
    fileName = fN;
    ErrorMsg = "";
    // Nothing is read here; the file is first touched by ReadOutputVariables or OutOpen.
    okVariables = false;
   }

   //******************
   // Open Output File
   //******************
   //*************************************************
   bool OutOpen(int offset, System.IO.SeekOrigin origin)
   {
    outData = null;
    try
    {
     // FileMode.Open fails if the file does not exist. An IOException is caught and stored in
     // ErrorMsg, but other exceptions reach the caller. The file is only read, so a read-only
     // file or one that a running simulation still holds open can be read too.
     outData = new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
     // A negative offset with SeekOrigin.End moves back from the end of the file, which is how the
     // closing records are reached.
     outData.Seek(offset, origin);
     // Replaces br without closing an earlier reader, so each call must be paired with OutClose.
     br = new BinaryReader(outData);
     return true;
    }
    catch(IOException e)
    {
     // A stream opened here whose seek failed (a file too short) is closed again.
     if(outData!=null) outData.Close();
     ErrorMsg = ".out File couldn't be opened. Error: "+ e.Message;
     return false;
    }

   }
   /// <summary>
   /// Opens at byte 0; the Seek* methods need this call, or another open, beforehand.
   /// </summary>
   public bool OutOpen()
   {
    return OutOpen(0, System.IO.SeekOrigin.Begin);
   }
   /// <summary>
   /// Must follow a successful open; with br still null this throws a NullReferenceException.
   /// </summary>
   public void OutClose()
   {
    br.Close();
   }
   /// <summary>
   /// Must run before any positional read, since OutputStartPos, Nperiods, the value counts and
   /// Offset1 are all zero until it succeeds.
   /// </summary>
   public bool ReadOutputVariables()
   {
    try
    {
     // read closing records
     if(!OutOpen(-6*sizeof(System.Int32), System.IO.SeekOrigin.End)) return false;

     // The six trailing integers are read in file order, so their order here must match the file's
     // closing record.
     IDStartPos = br.ReadInt32();	//reading from end of file
     InputStartPos =  br.ReadInt32();
     OutputStartPos = br.ReadInt32();
     Nperiods = br.ReadInt32();
     ErrorCode = br.ReadInt32();
     MagicNumber = br.ReadInt32();

     // read counting variables
     OutClose();
     // The file is reopened at byte 0 because the earlier reader sits at the end of the file.
     if (!OutOpen()) return false;
     // The header holds seven integers (28 bytes); ReadObjectNames starts right after them.
     MagicStart = br.ReadInt32();
     versionnum = br.ReadInt32();
     flowunits = br.ReadInt32();
     nSub = br.ReadInt32();
     nNode = br.ReadInt32();
     nLink = br.ReadInt32();
     nPollut = br.ReadInt32();
     OutClose();

     // Calculate number of values per reporting time period
     nSubVals = 8 + nPollut;
     nNodeVals = 6 + nPollut;
     nLinkVals = 5 + nPollut;
     // With 2 subcatchments, 3 nodes, 2 links and 1 pollutant: 4*(2*9 + 3*7 + 2*6 + 15) = 4*66 =
     // 264, plus 8 for the date, gives 272 bytes per period.
     Offset1   = sizeof(System.Double) + 4*((nSub*nSubVals)+ (nNode*nNodeVals) + (nLink*nLinkVals) + 15);

     // Set last so that an exception in any read above leaves it false.
     okVariables = true;

     return true;
    }
    catch(Exception e)
    {
     // A read that fails, as on a truncated file, leaves the reader open; it is closed here.
     if(br!=null) br.Close();
     ErrorMsg = "Read Error: "+ e.Message;
     return false;
    }
   }

   /// <summary>
   /// Returns false when the variables can't be read, and otherwise applies three checks in order:
   /// the magic numbers at the start and end must match, the version must be in 51000–51999, and
   /// the stored error code must be 0. The first check that fails decides the result.
   /// </summary>
   public bool IsValidFile()
   {
    if(!okVariables) ReadOutputVariables();
    if(!okVariables) return false;
    if(MagicNumber != MagicStart)
    {
     return false;
    }
    else if(!(51000 <= versionnum && versionnum <=51999))
    {
     return false;
    }
    else if(ErrorCode != 0)
    {
     return false;
    }

    return true;
   }
   //******************
   // Read Object Names
   //******************
   public void ReadObjectNames()
   {
    // Skips the 28 header bytes; the names follow directly, so this relies on the header's count
    // fields having been read first.
    OutOpen(28, System.IO.SeekOrigin.Begin);

    // With a count of zero the array is empty and its loop below does nothing.
    SubNames   = new string[nSub];
    NodeNames  = new string[nNode];
    LinkNames  = new string[nLink];
    PollutNames   = new string[nPollut];

    int textLength;

    //Read the sub-catchment names
    for(int i=0; i<nSub; i++)
    {
     // Each name is stored as a 4-byte length followed by that many characters.
     textLength = br.ReadInt32();
     // ReadChars decodes characters with the reader's default UTF-8 encoding, so for ASCII names
     // one character is one byte.
     SubNames[i] = new String(br.ReadChars(textLength));
    } 

    //Read the node names
    for(int i=0; i<nNode; i++)
    {
     textLength = br.ReadInt32();
     NodeNames[i] = new String(br.ReadChars(textLength));
    } 

    //Read the link names
    for(int i=0; i<nLink; i++)
    {
     textLength = br.ReadInt32();
     LinkNames[i] = new String(br.ReadChars(textLength));
    }         

    //Read the pollutant names
    for(int i=0; i<nPollut; i++)
    {
     textLength = br.ReadInt32();
     PollutNames[i] = new String(br.ReadChars(textLength));
    }     

    // The reader is closed even though nothing else is kept from the file, because the names are
    // now held in memory.
    OutClose();

   }   

   //*************
   // Read Time 1
   //*************
   public System.DateTime[] ReadAllTimeSteps()
   {
    // The starting position hardly matters, since the loop seeks to each period's start itself.
    OutOpen(OutputStartPos, System.IO.SeekOrigin.Begin);

    // Needs Nperiods from ReadOutputVariables; while it is zero, this returns an empty array.
    var TimeStep = new System.DateTime[Nperiods];

    for (int p=0; p<Nperiods; p++)
    {
     // The date is the first item of each period, so period p starts at OutputStartPos +
     // p*Offset1; with 272-byte periods, period 3 begins 816 bytes after OutputStartPos.
     int offset = OutputStartPos + p*1*Offset1;
     br.BaseStream.Seek(offset, SeekOrigin.Begin);
     // The stored double is an OLE Automation date, which FromOADate turns into a DateTime.
     TimeStep[p] = System.DateTime.FromOADate(br.ReadDouble());  
    }
    OutClose();
    return TimeStep;
   }

   //**************
   // Read Time 2
   //**************

   public System.DateTime ReadExtractionStartTime()
   {
    // Period 0 is the first reporting period.
    return System.DateTime.FromOADate(ReadNthTimeStep(0));
   }

   public System.DateTime ReadExtractionEndTime()
   {
    // Uses the last period; this needs Nperiods of at least 1, since 0 gives index -1 and a
    // position before the output section.
    return System.DateTime.FromOADate(ReadNthTimeStep(Nperiods-1));
   }

   /// <summary>
   /// Returns the raw stored double rather than a DateTime, and opens and closes the file just for
   /// this read.
   /// </summary>
   public double ReadNthTimeStep(int n)
   {
    int offset = OutputStartPos + n*1*Offset1;
    OutOpen(offset, System.IO.SeekOrigin.Begin);
    double timeStep = br.ReadDouble();
    OutClose();
    return timeStep;
   }

   //**********************
   // Read SUB Value Timestep
   //**********************
   // Seek point inside .out binary file and pull up a float representing variable, part sub.
   // offset is calculated from OutputStartPos (where the time variables start).
   // Offset1 is the size of one reporting period in the SWMM output;
   // the offset to the specific variable within the period follows from the counts of values per object.
   public float[] ReadSubDataAtTimeStep(int Timestep, int iSub)
   {
    // For example, with 272-byte periods and 9 values per subcatchment, Timestep 1 and iSub 1 give
    // OutputStartPos + 272 + 8 + 36.
    int offset = OutputStartPos + Timestep*1*Offset1 + sizeof(System.Double) + iSub*nSubVals*4;
    OutOpen(offset, System.IO.SeekOrigin.Begin);

    var subValues = new float[nSubVals];
    for(var k = 0; k < nSubVals; k++)
    {
     subValues[k] = br.ReadSingle();
    }

    OutClose();
    return subValues;
   }
   //**********************
   // Read NODE Value Time
   //**********************
   public float[] ReadNodeDataAtTimeStep(int Timestep, int iNode)
   {
    // Nodes follow all subcatchments. With the sample counts, Timestep 1 and iNode 2 give
    // OutputStartPos + 272 + 8 + (18 + 14)*4 = OutputStartPos + 408.
    int offset = OutputStartPos + Timestep*1*Offset1 + sizeof(System.Double) + (nSub*nSubVals+iNode*nNodeVals)*4;
    OutOpen(offset, System.IO.SeekOrigin.Begin);
    float[] nodeValues = new float[nNodeVals];
    for(int k = 0; k < nNodeVals; k++)
    {
     nodeValues[k] = br.ReadSingle();
    }
    OutClose();
    return nodeValues;
   }
   //**********************
   // Read LINK Value Time
   //**********************
   public float[] ReadLinkDataAtTimeStep(int Timestep, int iLink)
   {
    // Links follow all subcatchments and all nodes, so both of those blocks are skipped before the
    // link index is applied.
    int offset = OutputStartPos + Timestep*1*Offset1 + sizeof(System.Double) + (nSub*nSubVals+nNode*nNodeVals+iLink*nLinkVals)*4;
    OutOpen(offset, System.IO.SeekOrigin.Begin);
    var linkValues = new float[nLinkVals];
    for(var k = 0; k < nLinkVals; k++)
    {
     linkValues[k] = br.ReadSingle();
    }
    OutClose();
    return linkValues;
   }

   //**********************
   // FASTER Read SUB Value Time
   //**********************
   public float[] SeekSubDataAtTimeStep(int Timestep, int iSub)
   {
    // Same position as ReadSubDataAtTimeStep, but it seeks on the reader that is already open, so
    // it avoids reopening the file; OutOpen must be called first and OutClose afterwards.
    int offset = OutputStartPos + (Timestep*1*Offset1) + sizeof(System.Double) + iSub*nSubVals*4;
    br.BaseStream.Seek(offset, SeekOrigin.Begin);

    var subValues = new float[nSubVals];
    for(var k = 0; k < nSubVals; k++)
    {
     subValues[k] = br.ReadSingle();
    }
    return subValues;
   }

   /// <summary>
   /// Needs an open reader from OutOpen; it leaves the stream positioned just after the node's last
   /// value.
   /// </summary>
   public float[] SeekNodeDataAtTimeStep(int Timestep, int iNode)
   {
    int offset = OutputStartPos + (Timestep*1*Offset1) + sizeof(System.Double) + (nSub*nSubVals+iNode*nNodeVals)*4;
    br.BaseStream.Seek(offset, SeekOrigin.Begin);

    var nodeValues = new float[nNodeVals];
    for(var k = 0; k < nNodeVals; k++)
    {
     nodeValues[k] = br.ReadSingle();
    }
    return nodeValues;
   }

   /// <summary>
   /// Like the other Seek* methods, it neither opens nor closes the file, so many calls can share
   /// one open reader.
   /// </summary>
   public float[] SeekLinkDataAtTimeStep(int Timestep, int iLink)
   {
    int offset = OutputStartPos + (Timestep*1*Offset1) + sizeof(System.Double) + (nSub*nSubVals+nNode*nNodeVals+iLink*nLinkVals)*4;
    br.BaseStream.Seek(offset, SeekOrigin.Begin);

    var linkValues = new float[nLinkVals];
    for(var k = 0; k < nLinkVals; k++)
    {
     linkValues[k] = br.ReadSingle();
    }
    return linkValues;
   }   

   /// <summary>
   /// val picks one value within the object's block and should be from 0 to nSubVals-1; a larger
   /// val reads into the next subcatchment's values.
   /// </summary>
   public float ReadSubDataAtTimeStep(int Timestep, int iSub, int val)
   {
    int offset = OutputStartPos + (Timestep*1*Offset1) + sizeof(System.Double) + (iSub*nSubVals+val)*4;
    OutOpen(offset, System.IO.SeekOrigin.Begin);
    var subValue= br.ReadSingle();
    OutClose();
    return subValue;
   }

   /// <summary>
   /// For example, val 0 with Timestep 0 and iNode 0 reads the first node value, at OutputStartPos
   /// + 8 + nSub*nSubVals*4.
   /// </summary>
   public float ReadNodeDataAtTimeStep(int Timestep, int iNode, int val)
   {
    int offset = OutputStartPos + (Timestep*1*Offset1) + sizeof(System.Double) + (nSub*nSubVals+iNode*nNodeVals+val)*4;
    OutOpen(offset, System.IO.SeekOrigin.Begin);
    var nodeValue = br.ReadSingle();
    OutClose();
    return nodeValue;
   }

   /// <summary>
   /// Opens, reads a single 4-byte float, and closes; in loops, the Seek* overload avoids reopening
   /// the file on each call.
   /// </summary>
   public float ReadLinkDataAtTimeStep(int Timestep, int iLink, int val)
   {
    int offset = OutputStartPos + (Timestep*1*Offset1) + sizeof(System.Double) + (nSub*nSubVals+nNode*nNodeVals+iLink*nLinkVals+val)*4;
    OutOpen(offset, System.IO.SeekOrigin.Begin);
    var linkValue =  br.ReadSingle();
    OutClose();
    return linkValue;
   }

   //**********************
   // FASTER Read SUB Value Time
   //**********************

   public float SeekSubDataAtTimeStep(int Timestep, int iSub, int val)
   {
    // Needs an open reader; the position formula matches the Read* overload above.
    int offset = OutputStartPos + (Timestep*1*Offset1) + sizeof(System.Double) + (iSub*nSubVals+val)*4;
    br.BaseStream.Seek(offset, SeekOrigin.Begin);
    var subValue = br.ReadSingle();
    return subValue;
   }

   public float SeekNodeDataAtTimeStep(int Timestep, int iNode, int val)
   {
    int offset = OutputStartPos + (Timestep*1*Offset1) + sizeof(System.Double) + (nSub*nSubVals+iNode*nNodeVals+val)*4;
    br.BaseStream.Seek(offset,SeekOrigin.Begin);
    var nodeValue = br.ReadSingle();
    return nodeValue;
   }

   public float SeekLinkDataAtTimeStep(int Timestep, int iLink, int val)
   {
    int offset = OutputStartPos + (Timestep*1*Offset1) + sizeof(System.Double) + (nSub*nSubVals+nNode*nNodeVals+iLink*nLinkVals+val)*4;
    br.BaseStream.Seek(offset,SeekOrigin.Begin);
    var linkValue = br.ReadSingle();
    return linkValue;
   }

   /// <summary>
   /// Reads the whole output section in one sequential pass, without seeking, so the loop order
   /// below must match the period layout used in Offset1.
   /// </summary>
   public void ReadAllTimeSeriesData(out double[] TS, out float[,,] SubData, out float[,,] NodeData, out float[,,] LinkData, out float[,] SysData)
   {
    OutOpen(OutputStartPos, System.IO.SeekOrigin.Begin);

    TS = new double[Nperiods];
    SubData = new float[Nperiods, nSub, nSubVals];
    NodeData = new float[Nperiods, nNode, nNodeVals];
    LinkData = new float[Nperiods, nLink, nLinkVals];
    // Each period ends with 15 further values, the same 15 counted in Offset1.
    SysData = new float[Nperiods, 15];
 	
    // Memory grows with Nperiods times the total value count; with the sample counts each period
    // adds 66 floats and one double.
    for (int t=0; t<Nperiods; t++)
    {
     TS[t] = br.ReadDouble();

     for (int i=0; i<nSub; i++)
      for (int p=0; p<nSubVals; p++)
       SubData[t,i,p] = br.ReadSingle();

     for (int i=0; i<nNode; i++)
      for (int p=0; p<nNodeVals; p++)
       NodeData[t,i,p] = br.ReadSingle();

     for (int i=0; i<nLink; i++)
      for (int p=0; p<nLinkVals; p++)
       LinkData[t,i,p] = br.ReadSingle();


     // Reading these 15 values leaves the stream at the start of the next period's date.
     for (int p=0; p<15; p++)
      SysData[t,p] = br.ReadSingle();

    }	//end time

    // The out arrays are all assigned before the loop, so they exist even when Nperiods is zero.
    OutClose();
   }

   /// <summary>
   /// Counts read as zero until ReadOutputVariables succeeds.
   /// </summary>
   public string GetErrorMsg() { return ErrorMsg; }
   public int  GetNumNodes()   { return nNode; }
   public int  GetNumLinks()   { return nLink; }
   public int  GetNumSubs()    { return nSub; }
   public int  GetNumPollutes(){ return nPollut; }
   public int  GetNumPeriods() { return Nperiods;}
   public int  GetErrorCode()  { return ErrorCode;}
   public int  GetVersionNum() { return versionnum;}
   /// <summary>
   /// These return the arrays themselves, so changes made by the caller show up in later calls;
   /// they are null before ReadObjectNames runs.
   /// </summary>
   public string[] GetNodeNames()    { return NodeNames; }
   public string[] GetLinkNames()    { return LinkNames; }
   public string[] GetSubNames()     { return SubNames; }
   public string[] GetPollutNames()  { return PollutNames; }

   /// <summary>
   /// Throws IndexOutOfRangeException for an index outside the array, and NullReferenceException
   /// before ReadObjectNames runs.
   /// </summary>
   public string GetNthNodeName(int i)   { return NodeNames[i]; }
   public string GetNthLinkName(int i)   { return LinkNames[i]; }
   public string GetNthSubName(int i)    { return SubNames[i]; }
   public string GetNthPollutName(int i) { return PollutNames[i]; }
  }
}
