/*
 * Declares the fields that hold a parsed input file as tables of text tokens, plus a set of
 * profile arrays, and binds the class to the native library named by dllPath through static
 * P/Invoke entry points. The native functions fall into families: opening and closing input and
 * report files, Num* counts, pull_* calls that fill a caller-supplied struct by reference for one
 * indexed item, and calls that return a pointer to a native ANSI string. A further family writes
 * text into a caller-supplied StringBuilder. Most pull and find calls take only integer indexes or
 * codes, so the data they read must persist inside the native library between calls rather than in
 * these fields. The managed fields and the native state are separate; nothing here copies one into
 * the other.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Generic;


namespace EvnoMex
{
    public partial class SWMM5INP
    {
        /// <summary>
        /// sVersion and fVersion are independent fields with no initializer, so setting one never
        /// updates the other, and both start as null and 0 respectively.
        /// </summary>
        public string sVersion; //Current # input version being used
        public float fVersion; //Current version # probably not going to use 
        /// <summary>
        /// All the Tokens* arrays and tables start null until assigned, and they are separate
        /// arrays kept in the same index order, so adding, removing or reordering a dataset must be
        /// done to every one of them at the same index.
        /// </summary>
        public string[] Tokens; //holds each token for array #
        public string[] TokensH1;  //holds each group heading (top, but not Title) for 
        public string[] TokensH2;  //holds subgroup1 heading (e.g., JUNCTIONS)
        public string[] TokensH3;  //holds subgroup2 heading (e.g., Name ...) and titles of arrays with subgroup3 and beyond 
        /// <summary>
        /// TokensCol and TokensRow are plain counts; nothing in these declarations checks them
        /// against the real dimensions of the matching TokensTable entry, so they must be updated
        /// whenever a table is replaced.
        /// </summary>
        public int[] TokensCol; //number of columns in the same order as array
        public int[] TokensRow; //number of rows in the same order as array
        /// <summary>
        /// Jagged arrays: the outer index picks a dataset and each inner array has its own length,
        /// so one width entry per column fits TokensCol, but nothing here enforces that.
        /// </summary>
        public int[][] TokensColWidth; //for output
        public int[][] TokensColWidthR; //for output
        /// <summary>
        /// Each dataset gets one rectangular string[,] indexed [row, column]; a rectangular table
        /// cannot have ragged rows, so a row shorter than the widest leaves trailing cells that
        /// stay null unless filled.
        /// </summary>
        public string[][,] TokensTable; // 1st is the dataset as table, 2nd is the row and 3rd column in TokensTable, col 1 name of subgroup, col 2 value of date, col 3 value of float
        /// <summary>
        /// Three levels of jagged arrays, so every level can have its own length; unlike
        /// TokensTable, no row is forced to the width of the others.
        /// </summary>
        public string[][][] TokensTableDesc; // Any col 2 data file labels, then all the 8-4 subvalue lines without labels, option section, get lines with second values
        /// <summary>
        /// A single width shared by all description output, not one per dataset as in
        /// TokensColWidth.
        /// </summary>
        public int TokensColWidthDesc;  //ColWidth for Desc
        /// <summary>
        /// Jagged like TokensColWidth, one inner array per outer index, each with an independent
        /// length and null until assigned.
        /// </summary>
        public string[][] TokensDefaultValues;

        /// <summary>
        /// ErrorMsg and the path and file name strings start null, so code that concatenates or
        /// measures them has to allow for that before they are set.
        /// </summary>
        public string ErrorMsg;
        public string sPath;
        public string sFileName;
        public string sRptFileName;
        /// <summary>
        /// okUSunits and fileRead start false and readCount starts at zero, since these fields have
        /// no initializer.
        /// </summary>
        public bool okUSunits;
        public bool fileRead;  //check if Read was called
        public int readCount;  //keeps track of how many times the file was read

        //profile arrays
        public List<string[]> subAdjust;
        /// <summary>
        /// The profile data is held as separate arrays rather than one record per profile, so a
        /// resize or reorder has to be applied to each of them; profilePointsSta and
        /// profilePointsElev are jagged, so each profile can hold a different number of points.
        /// </summary>
        public string[] profileName;
        public float[,] profileRoughness;
        public float[,] profileBankSta;
        public int[] profilePointsN;
        public float[][] profilePointsSta;
        public float[][] profilePointsElev;
        public string profileErrorMessage;
              
        // static variables for swmm    
        public const string dllPath = "source5_2";
        
        /// <summary>
        /// The DllImport attribute only accepts compile-time constants, which is why dllPath is a
        /// const; the library is loaded on the first call, so a missing library raises
        /// DllNotFoundException then and not when the class is built. With no EntryPoint given,
        /// each export is looked up by the C# method name, so renaming a method breaks the binding.
        /// StdCall must match how the native functions are exported on 32-bit processes.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int read_InputFile(string FInName);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int read_ReportFile(string FInName);       
        /// <summary>
        /// The close functions return nothing, so the managed side has no result from them to
        /// check.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern void close_ReportFile();       
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern void close_InputFile();        
        /// <summary>
        /// NumOfNodes both returns an int and fills the numNodes struct in place, whereas
        /// NumberOfLinks returns void, so link counts reach the caller only through the numLinks
        /// struct.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumOfNodes(ref numNodes nnodes);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern void NumberOfLinks(ref numLinks nlinks);
        /// <summary>
        /// The parameterless Num* functions read counts from native state at the moment of the
        /// call; these counts are what a caller can use to bound the integer index passed to the
        /// matching pull function.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumberOfSubcatch(); //nsubs

        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumVertices(); //nVertices
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumPolygons(); //nPolys
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumTransects(); //nTransect
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumTags(); //nTags
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumRaingages(); //nGages
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumPollutes(); //nPolluts
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumCurves(); //nCurves
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumTSeries(); //nTSeries
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumAquifer(); //nAquifers
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumLanduse(); //nLanduses
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumBuildUp(); //nBuildups
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumWashOff(); //nWashoffs
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumCoverage(); //nCoverages
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumLoading(); //nLoadings
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumTreatment(); //nTreatments
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumGWF(); //nGWFs
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumDWF(); //nDWFs
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumUnitHydro(); //nUnitHydros
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumUH(); //nUH
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumPattern(); //nPatterns
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumSnowpacks(); //nSnowpacks
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumLIDControl(); //nLIDControls
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumLIDUsage(); //nLIDUsages
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumEvent(); //nEvents
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumLabel(); //nLabels
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumSymbols(); //nSymbols
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumProfiles(); //nProfiles
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumControls(); //nNoncurves
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NumDescripts(); //no of descriptions in dataset

        /// <summary>
        /// The struct is passed by reference so the native side writes its fields in place; the
        /// managed struct layout must match the native one field for field, or values land in the
        /// wrong fields. pull_Node and pull_Link return void, unlike most other pull_* calls, which
        /// return an int.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern void pull_Node(ref SWMMNode ptr, int i);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern void pull_Link(ref Link ptr, int i);
        /// <summary>
        /// These coordinate functions return a double by value for the item at index i; no struct
        /// or buffer is involved.
        /// </summary>
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern  double xCoordNode(int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern  double yCoordNode(int i);
        /// <summary>
        /// CharSet.Ansi affects only string and StringBuilder parameters, not an IntPtr return. The
        /// caller turns the pointer into text with Marshal.PtrToStringAnsi, and the marshaler does
        /// not free the pointed-to memory, so it stays owned by the native library.
        /// </summary>
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr IDVertNode(int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern  double xVertNode(int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern  double yVertNode(int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr IDPoly(int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern  double xPoly(int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern  double yPoly(int i);
        /// <summary>
        /// Two indexes plus a type code go in and one double comes out; all selection of the value
        /// happens on the native side.
        /// </summary>
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern  double transElevationStation(int i, int j, int type);
        /// <summary>
        /// findIndex, findOption and the other find* functions return a plain int chosen natively
        /// from the index and, where present, a type code.
        /// </summary>
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int findIndex(int i, int type);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int findOption(int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int findEvap(int i); //evap type
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern double findEvapMonthly(int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int findEvapFile(int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int findTemp(int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int findReport(int i);
        /// <summary>
        /// pull_TempAws takes one index, while pull_TempAdc takes two, so the second addresses a
        /// two-dimensional set of values on the native side.
        /// </summary>
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern double pull_TempAws(int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern double pull_TempAdc(int i, int j);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int findAdjust(int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int findInflowBaseline(int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern double pullAdjustValue(int i, int type);
        /// <summary>
        /// From here the pull_* functions return an int alongside filling the struct by reference,
        /// so the caller receives both a value and the written struct from one call.
        /// </summary>
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Subcatch(ref Subcatch ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Outfall(ref Outfall ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Storage(ref Storage ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Divider(ref Divider ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Conduit(ref Conduit ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Pump(ref Pump ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Orifice(ref Orifice ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Weir(ref Weir ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Outlet(ref Outlet ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_XS(ref XSection ptr, int i);
        /// <summary>
        /// No index is passed, so pull_Options fills one struct for the whole model; pull_Evap,
        /// pull_Temp, pull_Map, pull_Files and pull_BackDrop follow the same single-struct form.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int pull_Options(ref Options ptr);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Transect(ref Transect ptr, int i);
        /// <summary>
        /// Returns a native ANSI string pointer for tag i; val is a second selector passed through
        /// unchanged.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pull_TagStr(int i, int val);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Raingage(ref Raingage ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Map(ref Map ptr);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Pollute(ref Pollute ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Curve(ref Curve ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_TS(ref TimeSeries ptr, int i);
        /// <summary>
        /// pull_TableData takes three indexes and a type code, the widest index set of the
        /// struct-filling calls, and writes one TableData entry.
        /// </summary>
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_TableData(ref TableData ptr, int i, int j, int k, int type);   
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Evap(ref Evaporation ptr);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Temp(ref Temperature ptr);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Aquifer(ref Aquifer ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_GW(ref Groundwater ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_LandUse(ref LandUse ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_BuildUp(ref BuildUp ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_WashOff(ref WashOff ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Coverage(ref Coverage ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Loading(ref Loading ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Treatment(ref Treatment ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_GWF(ref GWF ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_DWF(ref DWF ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_UnitHydro(ref UnitHydNames ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Pattern(ref Pattern ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Snowpack(ref Snowpack ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_LIDControl(ref LID_Control ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_LIDUsage(ref LID_Usage ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Files(ref FileData ptr);
        /// <summary>
        /// StringBuilder is marshaled as a writable ANSI buffer whose contents are copied back
        /// after the call; len tells the native side the buffer size, so the caller gives the
        /// builder a capacity of at least len, for example new StringBuilder(256) with len 256. The
        /// function also returns a pointer.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pull_Event(StringBuilder buffer, int len, int i, int j);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_BackDrop(ref Backdrop ptr);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Label(ref Labels ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Symbol(ref Symbol ptr, int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Profile(ref Profile ptr, int i);
        /// <summary>
        /// Control text comes back as a native pointer for index i rather than through a struct,
        /// with the same ownership rule as the other IntPtr returns.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pull_Control(int i);
        [DllImport(dllPath, CallingConvention=CallingConvention.StdCall)]
        public static extern int pull_Description(ref Description ptr, int i);

        /// <summary>
        /// Takes no arguments and returns the version as an int.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int swmm_getVersion();

        /// <summary>
        /// Like the other ID functions here, this returns a pointer to native ANSI text that is
        /// read with Marshal.PtrToStringAnsi and not freed on the managed side; timenum and type
        /// together pick the string.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullTimeID(int timenum, int type);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullOptionStr(int opnum);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullAquiferID(int aqnum);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullCurveID(int curvenum);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullBackdropFile();
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullSubID(int subcatchnum);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullLinkID(int linknum);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullNodeID(int nodenum);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullTransectID(int transnum);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullPatternID(int patternnum);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullUnitHydID(int uhnnum);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullPolluteID(int pollutnum);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullSnowpackID(int snownum);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pull_TreatmentExpr(int treatnum);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pull_GWFExpr(int gwfnum);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullLIDUFN(int LIDUnum);
        /// <summary>
        /// Two integers select the string: an object index and a report type code, both passed
        /// through unchanged to the native side.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullReportObjectID(int objectNum, int ReportType);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullGageStr(int gagenum, int type);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullLandUseID(int lunum);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullTempFn();
        /// <summary>
        /// Two indexes, a profile and a link position within it, select one link name.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullProfileLinks(int profnum, int linknum);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullLabelVals(int labnum, int type);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullProfileID(int profnum);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullLIDCID(int lidcnum);
        /// <summary>
        /// Takes an integer code and returns a pointer to native ANSI message text, read the same
        /// way as the ID strings.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullErrorMsg(int errorcode);
        /// <summary>
        /// Three indexes and a type code select one double; nothing is written back through
        /// parameters.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern double pullUnitHydroValues(int i, int m, int r, int type);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern double pull_PatternVals(int i, int j);
        /// <summary>
        /// pullTitle pairs a caller buffer with its length as pull_Event does, and also returns a
        /// pointer, so the title can be read from either.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern System.IntPtr pullTitle(StringBuilder buffer, int len);
        /// <summary>
        /// No length is passed with the StringBuilder, so the caller must create it with enough
        /// capacity for the longest text the native side writes into it; the functions return void,
        /// so the text in the builder is the only result.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void exportOptionDateTimes(int i, StringBuilder buffer);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void exportRainDateTimes(int i, StringBuilder buffer);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void exportFileNames(int i, StringBuilder buffer);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void exportSubSnowID(int i, StringBuilder buffer);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void exportEvapPat(int i, StringBuilder buffer);
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void exportDescriptionText(int i, StringBuilder buffer);

    }
}
