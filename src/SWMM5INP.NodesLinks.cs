/*
 * Copies node, vertex and link data from the native SWMM model into the class's section tables.
 * The tables are the parallel arrays TokensTable, TokensRow, TokensCol and TokensTableDesc, each
 * indexed by the slot that get_ktokens returns for a section header such as "[JUNCTIONS]". Each
 * pull method first asks the native side for counts and allocates every fixed-size table from
 * them. It then walks the native items by global index and writes one row per item into the table
 * for its type, advancing a separate row counter for each type. Sections whose size is only known
 * after the walk, such as INFLOWS, RDII and LOSSES, are gathered in lists and copied into
 * rectangular tables at the end. pullLinks reads row 3, column 1 of the OPTIONS table, so that
 * table must be filled before pullLinks runs.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Globalization;

namespace EvnoMex
{
    public partial class SWMM5INP
    {

        #region "Private Methods"

        // Pull node information from the DLL into the token tables
        private void pullNodes()
        {
            // The count struct is zeroed field by field before NumOfNodes fills it by reference,
            // so every field has a defined value even if the native call leaves one unset.
            numNodes numbers = default(numNodes);
            numbers.nodes = 0;
            numbers.Jnodes = 0;
            numbers.Onodes = 0;
            numbers.Dnodes = 0;
            numbers.Snodes = 0;
            // Every per-type table below is sized exactly from these counts. The type counters
            // later index rows directly, so a type count must match the number of nodes the loop
            // sees with that type code.
            NumOfNodes(ref numbers);

            // Each counter is the next free row in its own section table. The loop index i counts
            // all nodes, and a counter advances only in its matching case, so row numbers differ
            // from i.
            int jnodes = 0;
            int onodes = 0;
            int dnodes = 0;
            int snodes = 0;

            // get the index of the tokens 
            int token_jnodes = get_ktokens("[JUNCTIONS]");
            // Every header resolves to one slot shared by the four parallel arrays, and the same
            // slot must be used for TokensTable, TokensRow, TokensCol and TokensTableDesc.
            int token_onodes = get_ktokens("[OUTFALLS]");
            int token_snodes = get_ktokens("[STORAGE]");
            int token_dnodes = get_ktokens("[DIVIDERS]");
            int token_coords = get_ktokens("[COORDINATES]");
            int token_inflow = get_ktokens("[INFLOWS]");
            int token_rdii = get_ktokens("[RDII]");

            // Allocate the tables for each section
            TokensTable[token_jnodes] = new string[numbers.Jnodes, 6];
            TokensRow[token_jnodes] = numbers.Jnodes;
            TokensCol[token_jnodes] = 6;
            TokensTableDesc[token_jnodes] = new string[numbers.Jnodes][];

            TokensTable[token_onodes] = new string[numbers.Onodes, 6];
            TokensRow[token_onodes] = numbers.Onodes;
            TokensCol[token_onodes] = 6;
            TokensTableDesc[token_onodes] = new string[numbers.Onodes][];

            // Storage rows have 11 columns, matching the eleven cells written in the storage case
            // below, including the blank suction-head column.
            TokensTable[token_snodes] = new string[numbers.Snodes, 11];
            TokensRow[token_snodes] = numbers.Snodes;
            TokensCol[token_snodes] = 11;
            TokensTableDesc[token_snodes] = new string[numbers.Snodes][];

            TokensTable[token_dnodes] = new string[numbers.Dnodes, 5];
            TokensRow[token_dnodes] = numbers.Dnodes;
            TokensCol[token_dnodes] = 5;
            TokensTableDesc[token_dnodes] = new string[numbers.Dnodes][];

            // COORDINATES is sized by the total node count rather than a per-type count, because
            // the loop writes a coordinate row at index i for every node, whatever its type.
            TokensTable[token_coords] = new string[numbers.nodes, 3];
            TokensRow[token_coords] = numbers.nodes;
            TokensCol[token_coords] = 3;
            TokensTableDesc[token_coords] = new string[numbers.nodes][];


            // This one buffer is refilled by pull_Node for each node. Only the inflow and RDII
            // fields are reset at the end of each pass.
            SWMMNode nodesPull = default(SWMMNode);
            nodesPull.type = 0;
            nodesPull.subIndex = 0;
            nodesPull.invertElev = 0;
            nodesPull.initDepth = 0;
            nodesPull.fullDepth = 0;
            nodesPull.surDepth = 0;
            nodesPull.pondedArea = 0;
            nodesPull.inflow = 0;
            nodesPull.constit = 0;
            nodesPull.TimeSeriesIndex = 0;
            nodesPull.Itype = 0;
            nodesPull.FlowFactorC = 0;
            nodesPull.FlowFactorS = 0;
            nodesPull.baseline = 0;
            nodesPull.basepat = 0;
            nodesPull.rdii = 0;
            // UnitHydIndex starts at -1 rather than 0, and the end-of-loop reset restores the same
            // -1.
            nodesPull.UnitHydIndex = -1;
            nodesPull.sewerA = 0;

            // Dynamic list to create table for inflows
            var inflowRows = new List<string[]>();

            // Dynamic list to create table for RDII
            var rdiiRows = new List<string[]>();

            // Pull other node data
            NodeData nodeX = default(NodeData);
            // NodeData holds the derived strings and coordinates for the current node. It is
            // reused across nodes, so a field that a case does not assign keeps the value from an
            // earlier node.
            nodeX.sType = "";
            nodeX.x = 0.0;
            nodeX.y = 0.0;
            nodeX.OSType = "";
            nodeX.SSType = "";
            nodeX.DSType = "";
            nodeX.stageName = "";
            nodeX.routeName = "";
            nodeX.linkName = "";

            // Outfall, Storage and Divider buffers are filled by their pull methods using the
            // node's subIndex, which indexes the per-type native arrays rather than the global
            // node list.
            Outfall outX = default(Outfall);
            outX.type = 0;
            outX.hasFlapGate = '0';
            outX.fixedStage = 0;
            outX.tideCurve = 0;
            outX.stageSeries = 0;
            outX.routeTo = 0;

            Storage storeX = default(Storage);
            storeX.fEvap = 0.0;
            storeX.aConst = 0.0;
            storeX.aCoeff = 0.0;
            storeX.aExpon = 0.0;
            storeX.aCurve = 0;

            Divider divideX = default(Divider);
            divideX.link = 0;
            divideX.type = 0;
            divideX.flowCurve = 0;

            // pullString holds the current node's ID. It is the first cell of the node's section
            // row, its coordinate row and any inflow or RDII row.
            string pullString;
            // Walks every node by global index. The section row, coordinate row and optional
            // inflow and RDII rows for a node are all produced in one pass.
            for (int i = 0; i < numbers.nodes; i++)
            {
                // pull_Node fills the shared buffer for node i. Its type field picks the section
                // below, and its subIndex is passed to the per-type pull call.
                pull_Node(ref nodesPull, i);
                nodeX.x = xCoordNode(i);
                nodeX.y = yCoordNode(i);

                // The native ID pointer is converted from an ANSI C string into a managed string.
                pullString = Marshal.PtrToStringAnsi(pullNodeID(i));
                // Type codes 0 to 3 map to JUNCTIONS, OUTFALLS, STORAGE and DIVIDERS. Any other
                // code writes no section row, but the node still gets its coordinate row and any
                // inflow or RDII rows.
                switch (nodesPull.type)
                {
                    // JUNCTIONS
                    case 0:
                        nodeX.sType = "JUNCTION";
                        TokensTable[token_jnodes][jnodes, 0] = pullString;
                        // Invert elevation and full depth use fixed two-decimal format, so 12.3
                        // becomes "12.30". The other junction values use default formatting. The
                        // invariant culture keeps '.' as the decimal separator in every locale.
                        TokensTable[token_jnodes][jnodes, 1] = nodesPull.invertElev.ToString("F2", CultureInfo.InvariantCulture);
                        TokensTable[token_jnodes][jnodes, 2] = nodesPull.fullDepth.ToString("F2", CultureInfo.InvariantCulture);
                        TokensTable[token_jnodes][jnodes, 3] = nodesPull.initDepth.ToString(CultureInfo.InvariantCulture);
                        TokensTable[token_jnodes][jnodes, 4] = nodesPull.surDepth.ToString(CultureInfo.InvariantCulture);
                        TokensTable[token_jnodes][jnodes, 5] = nodesPull.pondedArea.ToString(CultureInfo.InvariantCulture);
                        jnodes++;
                        break;

                    // OUTFALLS
                    case 1:
                        nodeX.sType = "OUTFALL";

                        // Outfall details are fetched by subIndex, the outfall's position among
                        // outfalls.
                        pull_Outfall(ref outX, nodesPull.subIndex);
                        // Both names are cleared first because nodeX is shared with the other node
                        // types. Only the TIDAL and TIMESERIES cases set stageName again.
                        nodeX.stageName = nodeX.routeName = "";
                        // Outfall type codes 0 to 4 map to the keywords FREE, NORMAL, FIXED, TIDAL
                        // and TIMESERIES.
                        switch (outX.type)
                        {
                            case 0:
                                nodeX.OSType = "FREE";
                                break;
                            case 1:
                                nodeX.OSType = "NORMAL";
                                break;
                            case 2:
                                nodeX.OSType = "FIXED";
                                break;
                            case 3:
                                nodeX.OSType = "TIDAL";
                                // stageName is shared by all node types; it is cleared for each
                                // outfall above, so FREE and NORMAL outfalls write it empty.
                                nodeX.stageName = Marshal.PtrToStringAnsi(pullCurveID(outX.tideCurve));
                                break;
                            case 4:
                                nodeX.OSType = "TIMESERIES";
                                // A TIMESERIES outfall names its stage series through pullTimeID,
                                // passing the stage series index and 0.
                                nodeX.stageName = Marshal.PtrToStringAnsi(pullTimeID(outX.stageSeries, 0));
                                break;
                        }

                        // A negative routeTo means the outfall does not route to a subcatchment,
                        // and routeName stays empty.
                        if (outX.routeTo >= 0)
                            nodeX.routeName = Marshal.PtrToStringAnsi(pullSubID(outX.routeTo));

                        // Outfall columns are ID, invert, type keyword, stage data, flap gate and
                        // route-to subcatchment.
                        TokensTable[token_onodes][onodes, 0] = pullString;
                        TokensTable[token_onodes][onodes, 1] = nodesPull.invertElev.ToString(CultureInfo.InvariantCulture);
                        TokensTable[token_onodes][onodes, 2] = nodeX.OSType;
                        // Column 3 holds the numeric fixed stage only for FIXED outfalls (type 2).
                        // Every other type writes stageName: the curve name for TIDAL, the series
                        // name for TIMESERIES, and empty for the rest.
                        if (outX.type == 2)
                            TokensTable[token_onodes][onodes, 3] = outX.fixedStage.ToString(CultureInfo.InvariantCulture);
                        else
                            TokensTable[token_onodes][onodes, 3] = nodeX.stageName;
                        // hasFlapGate is a char. Only the NUL character gives "NO". Any other
                        // character, including the digit '0' that outX starts with, gives "YES".
                        if (outX.hasFlapGate.ToString().Equals("\0"))
                            TokensTable[token_onodes][onodes, 4] = "NO";
                        else
                            TokensTable[token_onodes][onodes, 4] = "YES";
                        // routeName is empty unless routeTo was non-negative above.
                        TokensTable[token_onodes][onodes, 5] = nodeX.routeName;
                        onodes++;
                        break;

                    // STORAGE UNITS
                    case 2:
                        nodeX.sType = "STORAGE";

                        // A non-negative aCurve marks a TABULAR storage unit that names its area
                        // curve. A negative one marks a FUNCTIONAL unit described by coefficient,
                        // exponent and constant.
                        pull_Storage(ref storeX, nodesPull.subIndex);
                        if (storeX.aCurve >= 0)
                        {
                            nodeX.SSType = "TABULAR";
                            nodeX.stageName = Marshal.PtrToStringAnsi(pullCurveID(storeX.aCurve));
                        }
                        else
                        {
                            nodeX.SSType = "FUNCTIONAL";
                        }

                        // Storage columns are ID, invert, full depth, initial depth, shape
                        // keyword, curve or coefficient, exponent, constant, ponded area,
                        // evaporation factor and suction head.
                        TokensTable[token_snodes][snodes, 0] = pullString;
                        TokensTable[token_snodes][snodes, 1] = nodesPull.invertElev.ToString(CultureInfo.InvariantCulture);
                        TokensTable[token_snodes][snodes, 2] = nodesPull.fullDepth.ToString(CultureInfo.InvariantCulture);
                        TokensTable[token_snodes][snodes, 3] = nodesPull.initDepth.ToString(CultureInfo.InvariantCulture);
                        TokensTable[token_snodes][snodes, 4] = nodeX.SSType;
                        // Column 5 is shared: FUNCTIONAL units write aCoeff and TABULAR units
                        // write the curve name. Columns 6 and 7 are filled only for FUNCTIONAL
                        // units and left empty otherwise.
                        if (nodeX.SSType.Equals("FUNCTIONAL"))
                            TokensTable[token_snodes][snodes, 5] = storeX.aCoeff.ToString(CultureInfo.InvariantCulture);
                        else
                            TokensTable[token_snodes][snodes, 5] = nodeX.stageName;
                        TokensTable[token_snodes][snodes, 6] = nodeX.SSType.Equals("FUNCTIONAL") ? storeX.aExpon.ToString(CultureInfo.InvariantCulture) : ""; // exponent
                        TokensTable[token_snodes][snodes, 7] = nodeX.SSType.Equals("FUNCTIONAL") ? storeX.aConst.ToString(CultureInfo.InvariantCulture) : ""; // constant
                        // Ponded area and the evaporation factor go into columns 8 and 9 for both
                        // storage shapes.
                        TokensTable[token_snodes][snodes, 8] = nodesPull.pondedArea.ToString(CultureInfo.InvariantCulture);
                        TokensTable[token_snodes][snodes, 9] = storeX.fEvap.ToString(CultureInfo.InvariantCulture);
                        TokensTable[token_snodes][snodes, 10] = ""; // suction head
                        snodes++;
                        break;

                    // DIVIDERS
                    case 3:
                        nodeX.sType = "DIVIDER";

                        // Divider details are fetched by subIndex. Type, curve, diverted link and
                        // the cutoff and weir parameters come from this buffer, while the depths
                        // come from the node buffer.
                        pull_Divider(ref divideX, nodesPull.subIndex);
                        // divType gathers all of a divider's remaining parameters into one
                        // space-padded string, which becomes column 4. The divider table therefore
                        // has only five columns.
                        string divType = "";
                        switch (divideX.type)
                        {
                            case 0:
                                // The TABULAR divider's curve name comes first. The rest of each
                                // divider's parameters go into one padded string in column 4.
                                nodeX.stageName = Marshal.PtrToStringAnsi(pullCurveID(divideX.flowCurve));
                                // For a TABULAR divider, the diversion curve name leads the
                                // string, followed by full depth, initial depth, surcharge depth
                                // and ponded area.
                                nodeX.DSType = "TABULAR";
                                // For example, curve "C1" with depths 5, 0, 0 and area 0 gives
                                // "C1" followed by 16 spaces and then 5, 0, 0 and 0, each
                                // separated by 10 spaces.
                                divType = nodeX.stageName + "                " + nodesPull.fullDepth.ToString(CultureInfo.InvariantCulture) + "          " + nodesPull.initDepth.ToString(CultureInfo.InvariantCulture) + "          " + nodesPull.surDepth.ToString(CultureInfo.InvariantCulture) + "          " + nodesPull.pondedArea.ToString(CultureInfo.InvariantCulture);
                                break;
                            case 1:
                                nodeX.DSType = "OVERFLOW";
                                // An OVERFLOW divider has no leading diversion parameter, so the
                                // string starts at full depth and uses 9-space separators.
                                divType = nodesPull.fullDepth.ToString(CultureInfo.InvariantCulture) + "         " + nodesPull.initDepth.ToString(CultureInfo.InvariantCulture) + "         " + nodesPull.surDepth.ToString(CultureInfo.InvariantCulture) + "         " + nodesPull.pondedArea.ToString(CultureInfo.InvariantCulture);
                                break;
                            case 2:
                                nodeX.DSType = "CUTOFF";
                                // A CUTOFF divider puts its minimum flow qMin before the four
                                // depth and area values.
                                divType = divideX.qMin.ToString(CultureInfo.InvariantCulture) + "          " + nodesPull.fullDepth.ToString(CultureInfo.InvariantCulture) + "          " + nodesPull.initDepth.ToString(CultureInfo.InvariantCulture) + "          " + nodesPull.surDepth.ToString(CultureInfo.InvariantCulture) + "          " + nodesPull.pondedArea.ToString(CultureInfo.InvariantCulture);
                                break;
                            case 3:
                                nodeX.DSType = "WEIR";
                                // A WEIR divider writes qMin, dhMax and cWeir, then full depth,
                                // initial depth, surcharge depth and ponded area.
                                divType = divideX.qMin.ToString(CultureInfo.InvariantCulture) + "          " + divideX.dhMax.ToString(CultureInfo.InvariantCulture) + "          " + divideX.cWeir.ToString(CultureInfo.InvariantCulture) + "          " + nodesPull.fullDepth.ToString(CultureInfo.InvariantCulture) + "          " + nodesPull.initDepth.ToString(CultureInfo.InvariantCulture) + "          " + nodesPull.surDepth.ToString(CultureInfo.InvariantCulture) + "          " + nodesPull.pondedArea.ToString(CultureInfo.InvariantCulture);
                                break;
                        }
                        // divideX.link is a link index. The diverted link's ID is looked up here,
                        // whatever the divider type.
                        nodeX.linkName = Marshal.PtrToStringAnsi(pullLinkID(divideX.link));

                        // Divider columns are ID, invert, diverted link, type keyword and the
                        // combined parameter string.
                        TokensTable[token_dnodes][dnodes, 0] = pullString;
                        TokensTable[token_dnodes][dnodes, 1] = nodesPull.invertElev.ToString(CultureInfo.InvariantCulture);
                        TokensTable[token_dnodes][dnodes, 2] = nodeX.linkName;
                        TokensTable[token_dnodes][dnodes, 3] = nodeX.DSType;
                        TokensTable[token_dnodes][dnodes, 4] = divType;
                        dnodes++;
                        break;

                }
                // store node coordinate data
                TokensTable[token_coords][i, 0] = pullString;
                // x and y were read through xCoordNode and yCoordNode before the switch, and are
                // written with invariant formatting.
                TokensTable[token_coords][i, 1] = nodeX.x.ToString(CultureInfo.InvariantCulture);
                TokensTable[token_coords][i, 2] = nodeX.y.ToString(CultureInfo.InvariantCulture);


                // create a dynamic table for inflows
                if (nodesPull.inflow == 1)
                {
                    string[] inflowData = new string[8];
                    inflowData[0] = pullString;
                    // A constituent index of -1 marks a flow inflow, written as "FLOW". Any other
                    // index names a pollutant.
                    if (nodesPull.constit == -1)
                        inflowData[1] = "FLOW";
                    else
                        inflowData[1] = Marshal.PtrToStringAnsi(pullPolluteID(nodesPull.constit));
                    // With no time series (index -1), the cell holds two double-quote characters,
                    // an explicit empty name in the written text.
                    inflowData[2] = nodesPull.TimeSeriesIndex != -1 ? Marshal.PtrToStringAnsi(pullTimeID(nodesPull.TimeSeriesIndex, 0)) : "\"\"";
                    // Inflow type codes 5, 6 and 7 map to FLOW, CONCEN and MASS. Any other code
                    // leaves column 3 null.
                    switch (nodesPull.Itype)
                    {
                        case 5:
                            inflowData[3] = "FLOW";
                            break;
                        case 6:
                            inflowData[3] = "CONCEN";
                            break;
                        case 7:
                            inflowData[3] = "MASS";
                            break;
                    }
                    // Columns 4 and 5 are the two scale factors read as FlowFactorC and
                    // FlowFactorS.
                    inflowData[4] = nodesPull.FlowFactorC.ToString(CultureInfo.InvariantCulture);
                    inflowData[5] = nodesPull.FlowFactorS.ToString(CultureInfo.InvariantCulture);
                    // The current list count is this inflow's zero-based position among collected
                    // inflows. The baseline value is written only when findInflowBaseline returns
                    // 1 for that position, otherwise the cell is empty.
                    if (findInflowBaseline(inflowRows.Count) == 1)
                        inflowData[6] = nodesPull.baseline.ToString(CultureInfo.InvariantCulture);
                    else
                        inflowData[6] = "";
                    // A baseline pattern index of -1 means no pattern and gives an empty cell. Any
                    // other index is resolved to the pattern's ID.
                    if (nodesPull.basepat != -1)
                        inflowData[7] = Marshal.PtrToStringAnsi(pullPatternID(nodesPull.basepat));
                    else
                        inflowData[7] = "";
                    inflowRows.Add(inflowData);
                }

                // create a dynamic table for RDII
                if (nodesPull.rdii == 1)
                {
                    // An RDII row holds the node ID, the unit hydrograph ID from UnitHydIndex, and
                    // sewerA.
                    string[] rdiiInfo = new string[3];
                    rdiiInfo[0] = pullString;
                    rdiiInfo[1] = Marshal.PtrToStringAnsi(pullUnitHydID(nodesPull.UnitHydIndex));
                    rdiiInfo[2] = nodesPull.sewerA.ToString(CultureInfo.InvariantCulture);
                    rdiiRows.Add(rdiiInfo);
                }

                // These fields are reset before the next pull_Node. A flag or index set for one
                // node is then not carried into the next node unless the native call writes it
                // again.
                nodesPull.inflow = 0;
                nodesPull.constit = 0;
                nodesPull.TimeSeriesIndex = 0;
                nodesPull.Itype = 0;
                nodesPull.FlowFactorC = 0;
                nodesPull.FlowFactorS = 0;
                nodesPull.baseline = 0;
                nodesPull.basepat = 0;
                nodesPull.rdii = 0;
                nodesPull.UnitHydIndex = -1;
                nodesPull.sewerA = 0;
            }

            // The jagged list is copied cell by cell into a rectangular eight-column table, whose
            // row count is known only now.
            string[][] getInflows = inflowRows.ToArray();
            TokensTable[token_inflow] = new string[inflowRows.Count, 8];
            TokensRow[token_inflow] = inflowRows.Count;
            TokensCol[token_inflow] = 8;
            TokensTableDesc[token_inflow] = new string[inflowRows.Count][];
            for (int i = 0; i < inflowRows.Count; i++) for (int j = 0; j < 8; j++) TokensTable[token_inflow][i, j] = getInflows[i][j];

            // The RDII loop fills three cells per row, and TokensCol records 3 columns for this
            // section.
            string[][] getRDII = rdiiRows.ToArray();
            TokensTable[token_rdii] = new string[rdiiRows.Count, 8];
            TokensRow[token_rdii] = rdiiRows.Count;
            TokensCol[token_rdii] = 3;
            TokensTableDesc[token_rdii] = new string[rdiiRows.Count][];
            for (int i = 0; i < rdiiRows.Count; i++) for (int j = 0; j < 3; j++) TokensTable[token_rdii][i, j] = getRDII[i][j];

            // Clearing the local array references ends this method's use of the temporary copies.
            getInflows = null;
            getRDII = null;

        }

        // Pull information about the vertices
        private void pullVertices()
        {
            // The vertex count sizes the VERTICES table. Each row holds a link ID from IDVertNode
            // and an x and y from xVertNode and yVertNode, in native vertex order.
            int numVertices = NumVertices();
            int token_vertices = get_ktokens("[VERTICES]");
            TokensTable[token_vertices] = new string[numVertices, 3];
            TokensRow[token_vertices] = numVertices;
            TokensCol[token_vertices] = 3;
            TokensTableDesc[token_vertices] = new string[numVertices][];
            for (int i = 0; i < numVertices; i++)
            {
                // One link can own several vertices, so the same ID can appear on several
                // consecutive rows.
                TokensTable[token_vertices][i, 0] = Marshal.PtrToStringAnsi(IDVertNode(i));
                TokensTable[token_vertices][i, 1] = xVertNode(i).ToString(CultureInfo.InvariantCulture);
                TokensTable[token_vertices][i, 2] = yVertNode(i).ToString(CultureInfo.InvariantCulture);
            }
        }

        // Pull Link Data
        private void pullLinks()
        {
            // Link counts are zeroed and then filled by NumberOfLinks. Clinks, Plinks, Orlinks,
            // Wlinks and Olinks size the five type tables, and links bounds the main loop.
            numLinks numbers = default(numLinks);
            numbers.links = 0;
            numbers.Clinks = 0;
            numbers.Plinks = 0;
            numbers.Orlinks = 0;
            numbers.Wlinks = 0;
            numbers.Olinks = 0;
            NumberOfLinks(ref numbers);

            // xslinks is the next free row of XSECTIONS, which is shared by conduits, orifices and
            // weirs.
            int clinks = 0;
            int plinks = 0;
            int orlinks = 0;
            int wlinks = 0;
            int olinks = 0;
            int xslinks = 0;

            // get the index of the tokens in TokensTable
            int token_clinks = get_ktokens("[CONDUITS]");
            int token_plinks = get_ktokens("[PUMPS]");
            int token_orlinks = get_ktokens("[ORIFICES]");
            int token_wlinks = get_ktokens("[WEIRS]");
            int token_olinks = get_ktokens("[OUTLETS]");
            int token_xsection = get_ktokens("[XSECTIONS]");
            int token_losses = get_ktokens("[LOSSES]");
            // The OPTIONS slot is only read. Row 3, column 1 is compared with "ELEVATION" to
            // decide how zero conduit offsets are written.
            int token_options = get_ktokens("[OPTIONS]");


            // Allocate the tables for each section
            TokensTable[token_clinks] = new string[numbers.Clinks, 9];
            TokensRow[token_clinks] = numbers.Clinks;
            TokensCol[token_clinks] = 9;
            TokensTableDesc[token_clinks] = new string[numbers.Clinks][];

            TokensTable[token_plinks] = new string[numbers.Plinks, 7];
            TokensRow[token_plinks] = numbers.Plinks;
            TokensCol[token_plinks] = 7;
            TokensTableDesc[token_plinks] = new string[numbers.Plinks][];

            TokensTable[token_orlinks] = new string[numbers.Orlinks, 8];
            TokensRow[token_orlinks] = numbers.Orlinks;
            TokensCol[token_orlinks] = 8;
            TokensTableDesc[token_orlinks] = new string[numbers.Orlinks][];

            // Weir rows need 13 columns for the crest, discharge, flap gate, end contraction,
            // second coefficient, surcharge, road and coefficient-curve data.
            TokensTable[token_wlinks] = new string[numbers.Wlinks, 13];
            TokensRow[token_wlinks] = numbers.Wlinks;
            TokensCol[token_wlinks] = 13;
            TokensTableDesc[token_wlinks] = new string[numbers.Wlinks][];

            TokensTable[token_olinks] = new string[numbers.Olinks, 8];
            TokensRow[token_olinks] = numbers.Olinks;
            TokensCol[token_olinks] = 8;
            TokensTableDesc[token_olinks] = new string[numbers.Olinks][];

            // XSECTIONS is sized by the sum of conduits, orifices and weirs. That matches the link
            // types 0, 2 and 3 that write a cross-section row after the switch.
            TokensTable[token_xsection] = new string[(numbers.Clinks + numbers.Orlinks + numbers.Wlinks), 8];
            TokensRow[token_xsection] = numbers.Clinks + numbers.Orlinks + numbers.Wlinks;
            TokensCol[token_xsection] = 8;
            TokensTableDesc[token_xsection] = new string[numbers.Clinks + numbers.Orlinks + numbers.Wlinks][];

            // Pull declarations
            // Dynamic list to create table for Link Modifiers
            var lossRows = new List<string[]>();

            // The link buffer is refilled by pull_Link for each link index. Its type field picks
            // the section, and its subIndex addresses the per-type native data.
            Link linkPull = default(Link);
            linkPull.type = 0;
            linkPull.subIndex = 0;
            linkPull.offset1 = 0;
            linkPull.offset2 = 0;
            linkPull.q0 = 0;
            linkPull.qLimit = 0;
            linkPull.cLossInlet = 0;
            linkPull.cLossOutlet = 0;
            linkPull.cLossAvg = 0;
            linkPull.seepRate = 0;
            linkPull.hasFlapGate = 0;

            // Initialize other variables
            LinkData linkX = default(LinkData);
            linkX.sType = "";
            linkX.node1ID = "";
            linkX.node2ID = "";
            linkX.Wtype = "";
            linkX.Ortype = "";
            linkX.Otype = "";
            linkX.pumpSCurve = "";
            linkX.curveSType = "";
            linkX.xsType = "";
            linkX.x = 0.0;
            linkX.y = 0.0;

            // Initialize conduit variables
            Conduit conduit = default(Conduit);
            conduit.length = 0.0;
            conduit.roughness = 0.0;
            conduit.barrels = 48;
            conduit.n1check = -1;
            conduit.n2check = -1;

            // Initialize real or dummy cross section
            XSection xSection = default(XSection);
            xSection.type = 0;
            xSection.transect = 0;
            xSection.culvertCode = 0;
            xSection.yFull = 0.0;
            xSection.wMax = 0.0;
            xSection.yBot = 0.0;
            xSection.rBot = 0.0;
            xSection.sBot = 0.0;

            // Initialize weirs
            Weir weir = default(Weir);
            weir.type = 0;
            weir.cDisch1 = 0.0;
            weir.cdCurve = -1;

            // Initialize orifices
            Orifice orifice = default(Orifice);
            orifice.type = 0;
            orifice.cDisch = 0.0;

            // Initialize pumps
            Pump pump = default(Pump);
            pump.pumpCurve = 0;

            // Initialize outlets
            Outlet outlet = default(Outlet);
            outlet.curveType = 0;

            string pullString = "";
            string[][] gLosses;
            // Walks every link by global index. Each iteration writes at most one type row, one
            // cross-section row and one loss row.
            for (int i = 0; i < numbers.links; i++)
            {
                pull_Link(ref linkPull, i);
                pullString = Marshal.PtrToStringAnsi(pullLinkID(i));
                switch (linkPull.type)
                {
                    // CONDUITS
                    case 0:
                        linkX.sType = "CONDUIT";
                        // Conduit details are read by subIndex. Columns 0, 3, 4 and 8 do not
                        // depend on direction and are written before the orientation test.
                        pull_Conduit(ref conduit, linkPull.subIndex);
                        TokensTable[token_clinks][clinks, 0] = pullString;
                        // Length uses two decimals and roughness five, so 0.013 becomes "0.01300".
                        TokensTable[token_clinks][clinks, 3] = conduit.length.ToString("F2", CultureInfo.InvariantCulture);
                        TokensTable[token_clinks][clinks, 4] = conduit.roughness.ToString("F5", CultureInfo.InvariantCulture);
                        TokensTable[token_clinks][clinks, 8] = linkPull.qLimit.ToString(CultureInfo.InvariantCulture);
                        // If node1 matches n1check, the conduit is written as stored. Otherwise
                        // the end nodes and offsets are swapped and q0 is negated. For example, q0
                        // 2.5 with a mismatch writes node2 as the from node and -2.5 as the
                        // initial flow.
                        if (linkPull.node1.Equals(conduit.n1check))
                        {
                            TokensTable[token_clinks][clinks, 1] = Marshal.PtrToStringAnsi(pullNodeID(linkPull.node1));
                            TokensTable[token_clinks][clinks, 2] = Marshal.PtrToStringAnsi(pullNodeID(linkPull.node2));
                            TokensTable[token_clinks][clinks, 7] = linkPull.q0.ToString(CultureInfo.InvariantCulture);
                            // Under the ELEVATION offset option, a zero offset is written as "*".
                            // Otherwise the offset is written with two decimals.
                            if (TokensTable[token_options][3, 1].Equals("ELEVATION") && linkPull.offset1 == 0)
                                TokensTable[token_clinks][clinks, 5] = "*";
                            else
                                TokensTable[token_clinks][clinks, 5] = linkPull.offset1.ToString("F2", CultureInfo.InvariantCulture);
                            if (TokensTable[token_options][3, 1].Equals("ELEVATION") && linkPull.offset2 == 0)
                                TokensTable[token_clinks][clinks, 6] = "*";
                            else
                                TokensTable[token_clinks][clinks, 6] = linkPull.offset2.ToString("F2", CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // In the swapped branch, column 5 takes offset2 and column 6 takes
                            // offset1, so each offset stays with its own node.
                            TokensTable[token_clinks][clinks, 1] = Marshal.PtrToStringAnsi(pullNodeID(linkPull.node2));
                            TokensTable[token_clinks][clinks, 2] = Marshal.PtrToStringAnsi(pullNodeID(linkPull.node1));
                            TokensTable[token_clinks][clinks, 7] = (-1 * linkPull.q0).ToString(CultureInfo.InvariantCulture);
                            if (TokensTable[token_options][3, 1].Equals("ELEVATION") && linkPull.offset2 == 0)
                                TokensTable[token_clinks][clinks, 5] = "*";
                            else
                                TokensTable[token_clinks][clinks, 5] = linkPull.offset2.ToString("F2", CultureInfo.InvariantCulture);
                            if (TokensTable[token_options][3, 1].Equals("ELEVATION") && linkPull.offset1 == 0)
                                TokensTable[token_clinks][clinks, 6] = "*";
                            else
                                TokensTable[token_clinks][clinks, 6] = linkPull.offset1.ToString("F2", CultureInfo.InvariantCulture);
                        }
                        clinks++;

                        // get cross-section info too
                        pull_XS(ref xSection, i);
                        break;

                    // PUMPS
                    case 1:
                        linkX.sType = "PUMP";

                        // store information about the pull
                        pull_Pump(ref pump, linkPull.subIndex);
                        linkX.pumpSCurve = pump.pumpCurve != -1 ? Marshal.PtrToStringAnsi(pullCurveID(pump.pumpCurve)) : "*";

                        TokensTable[token_plinks][plinks, 0] = pullString;
                        TokensTable[token_plinks][plinks, 1] = Marshal.PtrToStringAnsi(pullNodeID(linkPull.node1));
                        TokensTable[token_plinks][plinks, 2] = Marshal.PtrToStringAnsi(pullNodeID(linkPull.node2));
                        TokensTable[token_plinks][plinks, 3] = linkX.pumpSCurve;
                        // An initial setting of exactly 0 writes "OFF", and any other value writes
                        // "ON". yOn and yOff follow as startup and shutoff depths.
                        if (pump.initSetting == 0)
                            TokensTable[token_plinks][plinks, 4] = "OFF";
                        else
                            TokensTable[token_plinks][plinks, 4] = "ON";
                        TokensTable[token_plinks][plinks, 5] = pump.yOn.ToString(CultureInfo.InvariantCulture);
                        TokensTable[token_plinks][plinks, 6] = pump.yOff.ToString(CultureInfo.InvariantCulture);
                        plinks++;

                        break;

                    // ORIFICES
                    case 2:
                        linkX.sType = "ORIFICE";

                        // store information about the pull
                        pull_Orifice(ref orifice, linkPull.subIndex);
                        // Orifice type 0 writes SIDE, and every other value writes BOTTOM.
                        if (orifice.type == 0)
                            linkX.Ortype = "SIDE";
                        else
                            linkX.Ortype = "BOTTOM";
                        TokensTable[token_orlinks][orlinks, 0] = pullString;
                        TokensTable[token_orlinks][orlinks, 1] = Marshal.PtrToStringAnsi(pullNodeID(linkPull.node1));
                        TokensTable[token_orlinks][orlinks, 2] = Marshal.PtrToStringAnsi(pullNodeID(linkPull.node2));
                        TokensTable[token_orlinks][orlinks, 3] = linkX.Ortype;
                        // Orifice columns are ID, nodes, type, offset1, discharge coefficient,
                        // flap gate and orate.
                        TokensTable[token_orlinks][orlinks, 4] = linkPull.offset1.ToString(CultureInfo.InvariantCulture);
                        TokensTable[token_orlinks][orlinks, 5] = orifice.cDisch.ToString(CultureInfo.InvariantCulture);
                        // hasFlapGate is compared with 0 here, so any nonzero value writes "YES".
                        if (linkPull.hasFlapGate == 0)
                            TokensTable[token_orlinks][orlinks, 6] = "NO";
                        else
                            TokensTable[token_orlinks][orlinks, 6] = "YES";
                        TokensTable[token_orlinks][orlinks, 7] = orifice.orate.ToString(CultureInfo.InvariantCulture);
                        orlinks++;

                        // get cross-section info too
                        pull_XS(ref xSection, i);

                        break;

                    // WEIRS
                    case 3:
                        linkX.sType = "WEIR";

                        // store information about the pull
                        pull_Weir(ref weir, linkPull.subIndex);
                        // Weir type codes 0 to 4 map to TRANSVERSE, SIDEFLOW, V-NOTCH, TRAPEZOIDAL
                        // and ROADWAY. Any other code leaves Wtype as set for an earlier weir.
                        switch (weir.type)
                        {
                            case 0:
                                linkX.Wtype = "TRANSVERSE";
                                break;
                            case 1:
                                linkX.Wtype = "SIDEFLOW";
                                break;
                            case 2:
                                linkX.Wtype = "V-NOTCH";
                                break;
                            case 3:
                                linkX.Wtype = "TRAPEZOIDAL";
                                break;
                            case 4:
                                linkX.Wtype = "ROADWAY";
                                break;
                        }

                        TokensTable[token_wlinks][wlinks, 0] = pullString;
                        TokensTable[token_wlinks][wlinks, 1] = Marshal.PtrToStringAnsi(pullNodeID(linkPull.node1));
                        TokensTable[token_wlinks][wlinks, 2] = Marshal.PtrToStringAnsi(pullNodeID(linkPull.node2));
                        TokensTable[token_wlinks][wlinks, 3] = linkX.Wtype;
                        // Crest offset uses three decimals and the first discharge coefficient
                        // two, so 3.33 stays "3.33".
                        TokensTable[token_wlinks][wlinks, 4] = linkPull.offset1.ToString("F3", CultureInfo.InvariantCulture);
                        TokensTable[token_wlinks][wlinks, 5] = weir.cDisch1.ToString("F2", CultureInfo.InvariantCulture);
                        if (linkPull.hasFlapGate == 0)
                            TokensTable[token_wlinks][wlinks, 6] = "NO";
                        else
                            TokensTable[token_wlinks][wlinks, 6] = "YES";
                        // End contractions and the second discharge coefficient are written with
                        // default invariant formatting.
                        TokensTable[token_wlinks][wlinks, 7] = weir.endCon.ToString(CultureInfo.InvariantCulture);
                        TokensTable[token_wlinks][wlinks, 8] = weir.cDisch2.ToString(CultureInfo.InvariantCulture);
                        // canSurcharge of 0 writes "NO", and any other value writes "YES".
                        if (weir.canSurcharge == 0)
                            TokensTable[token_wlinks][wlinks, 9] = "NO";
                        else
                            TokensTable[token_wlinks][wlinks, 9] = "YES";
                        TokensTable[token_wlinks][wlinks, 10] = weir.roadWidth.ToString(CultureInfo.InvariantCulture);
                        // Only roadSurface 1 writes "PAVED". Every other value writes "GRAVEL".
                        if (weir.roadSurface == 1)
                            TokensTable[token_wlinks][wlinks, 11] = "PAVED";
                        else
                            TokensTable[token_wlinks][wlinks, 11] = "GRAVEL";
                        // A cdCurve of -1 means no coefficient curve and leaves the last column
                        // empty.
                        if (weir.cdCurve == -1)
                            TokensTable[token_wlinks][wlinks, 12] = "";
                        else
                            TokensTable[token_wlinks][wlinks, 12] = Marshal.PtrToStringAnsi(pullCurveID(weir.cdCurve));
                        wlinks++;

                        // get cross-section info too
                        pull_XS(ref xSection, i);

                        break;

                    // OUTLETS
                    case 4:
                        linkX.sType = "OUTLET";

                        // store information about the pull
                        pull_Outlet(ref outlet, linkPull.subIndex);

                        // The curve type sets the suffix, 0 for "/DEPTH" and 1 for "/HEAD". A
                        // qCurve of -1 picks FUNCTIONAL and any other index picks TABULAR, so
                        // curveType 1 with a curve gives "TABULAR/HEAD".
                        string suffix = "";
                        switch(outlet.curveType)
                        {
                            case 0:
                                suffix = "/DEPTH";
                                if (outlet.qCurve == -1)
                                    linkX.Otype = "FUNCTIONAL" + suffix;
                                else
                                {
                                    linkX.Otype = "TABULAR" + suffix;
                                    linkX.curveSType = Marshal.PtrToStringAnsi(pullCurveID(outlet.qCurve));
                                }
                                break;

                            case 1:
                                suffix = "/HEAD";
                                if (outlet.qCurve == -1)
                                    linkX.Otype = "FUNCTIONAL" + suffix;
                                else
                                {
                                    linkX.Otype = "TABULAR" + suffix;
                                    linkX.curveSType = Marshal.PtrToStringAnsi(pullCurveID(outlet.qCurve));
                                }
                                break;
                        }

                        // Outlet columns are ID, nodes, offset1, the combined type keyword, the
                        // curve or coefficient, the exponent and the flap gate.
                        TokensTable[token_olinks][olinks, 0] = pullString;
                        TokensTable[token_olinks][olinks, 1] = Marshal.PtrToStringAnsi(pullNodeID(linkPull.node1));
                        TokensTable[token_olinks][olinks, 2] = Marshal.PtrToStringAnsi(pullNodeID(linkPull.node2));
                        TokensTable[token_olinks][olinks, 3] = linkPull.offset1.ToString(CultureInfo.InvariantCulture);
                        TokensTable[token_olinks][olinks, 4] = linkX.Otype;
                        // A TABULAR outlet (qCurve not -1) writes its curve name; a FUNCTIONAL one
                        // writes qCoeff and qExpon.
                        if (outlet.qCurve != -1)
                        {
                            TokensTable[token_olinks][olinks, 5] = linkX.curveSType;
                            TokensTable[token_olinks][olinks, 6] = "";
                        }
                        else
                        {
                            TokensTable[token_olinks][olinks, 5] = outlet.qCoeff.ToString(CultureInfo.InvariantCulture);
                            TokensTable[token_olinks][olinks, 6] = outlet.qExpon.ToString(CultureInfo.InvariantCulture);
                        }
                        // As for orifices and weirs, only a hasFlapGate of 0 writes "NO".
                        if (linkPull.hasFlapGate == 0)
                            TokensTable[token_olinks][olinks, 7] = "NO";
                        else
                            TokensTable[token_olinks][olinks, 7] = "YES";
                        olinks++;

                        break;
                
                }
                
                // get cross-section info for valid type links
                if (linkPull.type == 0 || linkPull.type == 2 || linkPull.type == 3)
                {
                    TokensTable[token_xsection][xslinks, 0] = pullString;

                    // Shape codes 0 to 24 map to the keywords listed. An unlisted code leaves
                    // column 1 null.
                    switch (xSection.type)
                    {
                        case 0:
                            TokensTable[token_xsection][xslinks, 1] = "DUMMY";
                            break;
                        case 1:
                            TokensTable[token_xsection][xslinks, 1] = "CIRCULAR";
                            break;
                        case 2:
                            TokensTable[token_xsection][xslinks, 1] = "FILLED_CIRCULAR";
                            break;
                        case 3:
                            TokensTable[token_xsection][xslinks, 1] = "RECT_CLOSED";
                            break;
                        case 4:
                            TokensTable[token_xsection][xslinks, 1] = "RECT_OPEN";
                            break;
                        case 5:
                            TokensTable[token_xsection][xslinks, 1] = "TRAPEZOIDAL";
                            break;
                        case 6:
                            TokensTable[token_xsection][xslinks, 1] = "TRIANGULAR";
                            break;
                        case 7:
                            TokensTable[token_xsection][xslinks, 1] = "PARABOLIC";
                            break;
                        case 8:
                            TokensTable[token_xsection][xslinks, 1] = "POWER";
                            break;
                        case 9:
                            TokensTable[token_xsection][xslinks, 1] = "RECT_TRIANGULAR";
                            break;
                        case 10:
                            TokensTable[token_xsection][xslinks, 1] = "RECT_ROUND";
                            break;
                        case 11:
                            TokensTable[token_xsection][xslinks, 1] = "MODBASKETHANDLE";
                            break;
                        case 12:
                            TokensTable[token_xsection][xslinks, 1] = "HORIZ_ELLIPSE";
                            break;
                        case 13:
                            TokensTable[token_xsection][xslinks, 1] = "VERT_ELLIPSE";
                            break;
                        case 14:
                            TokensTable[token_xsection][xslinks, 1] = "ARCH";
                            break;
                        case 15:
                            TokensTable[token_xsection][xslinks, 1] = "EGG";
                            break;
                        case 16:
                            TokensTable[token_xsection][xslinks, 1] = "HORSESHOE";
                            break;
                        case 17:
                            TokensTable[token_xsection][xslinks, 1] = "GOTHIC";
                            break;
                        case 18:
                            TokensTable[token_xsection][xslinks, 1] = "CATENARY";
                            break;
                        case 19:
                            TokensTable[token_xsection][xslinks, 1] = "SEMIELLIPTICAL";
                            break;
                        case 20:
                            TokensTable[token_xsection][xslinks, 1] = "BASKETHANDLE";
                            break;
                        case 21:
                            TokensTable[token_xsection][xslinks, 1] = "SEMICIRCULAR";
                            break;
                        case 22:
                            TokensTable[token_xsection][xslinks, 1] = "IRREGULAR";
                            break;
                        case 23:
                            TokensTable[token_xsection][xslinks, 1] = "CUSTOM";
                            break;
                        case 24:
                            TokensTable[token_xsection][xslinks, 1] = "FORCE_MAIN";
                            break;
                    }

                    // Column 2 is the transect name for IRREGULAR, "0" for DUMMY, and the full
                    // height with three decimals for every other shape.
                    if (xSection.type == 22)                                                // IRREGULAR
                        TokensTable[token_xsection][xslinks, 2] = Marshal.PtrToStringAnsi(pullTransectID(xSection.transect));
                    else if (xSection.type == 0)                                            // DUMMY
                        TokensTable[token_xsection][xslinks, 2] = "0";
                    else
                        TokensTable[token_xsection][xslinks, 2] = xSection.yFull.ToString("F3", CultureInfo.InvariantCulture);

                    // Column 3 depends on the shape. CIRCULAR repeats yFull. DUMMY, IRREGULAR and
                    // shape codes 15 to 21 write "0". CUSTOM names the curve stored in transect,
                    // FORCE_MAIN writes rBot, FILLED_CIRCULAR and TRAPEZOIDAL write yBot, and the
                    // rest write wMax.
                    if (xSection.type == 1)                                                 // CIRCULAR
                        TokensTable[token_xsection][xslinks, 3] = xSection.yFull.ToString("F3", CultureInfo.InvariantCulture);
                    else if (xSection.type == 0 || xSection.type == 22 || (xSection.type >= 15 && xSection.type <= 21))
                        // DUMMY or IRREGULAR or FROM EGG-TYPE to SEMICIRCULAR
                        TokensTable[token_xsection][xslinks, 3] = "0";
                    else if (xSection.type == 23)                                           // CUSTOM
                        TokensTable[token_xsection][xslinks, 3] = Marshal.PtrToStringAnsi(pullCurveID(xSection.transect));
                    else if (xSection.type == 24)                                           // FORCE_MAIN
                        TokensTable[token_xsection][xslinks, 3] = xSection.rBot.ToString(CultureInfo.InvariantCulture);
                    else if (xSection.type == 2 || xSection.type == 5)                      // FILLED-CIRCULAR or TRAPEZOIDAL
                        TokensTable[token_xsection][xslinks, 3] = xSection.yBot.ToString(CultureInfo.InvariantCulture);
                    else
                        TokensTable[token_xsection][xslinks, 3] = xSection.wMax.ToString(CultureInfo.InvariantCulture);

                    // Column 4 depends on the shape. POWER writes the reciprocal of sBot, so 0.5
                    // gives "2". The two rounded shapes write rBot, RECT_TRIANGULAR writes yBot,
                    // and the ellipse and arch shapes write findIndex for link i with selector 0,
                    // 1 or 2.
                    if (xSection.type == 8)                                                 // POWER
                        TokensTable[token_xsection][xslinks, 4] = (1.0 / xSection.sBot).ToString(CultureInfo.InvariantCulture);
                    else if (xSection.type == 10 || xSection.type == 11)                    // RECT_ROUND OR MODBASKETHANDLE
                        TokensTable[token_xsection][xslinks, 4] = xSection.rBot.ToString(CultureInfo.InvariantCulture);
                    else if (xSection.type == 9)                                            // RECT_TRIANGULAR
                        TokensTable[token_xsection][xslinks, 4] = xSection.yBot.ToString(CultureInfo.InvariantCulture);
                    else if (linkPull.type == 4)                                            // OUTLET
                        TokensTable[token_xsection][xslinks, 4] = xSection.sBot.ToString(CultureInfo.InvariantCulture);
                    else if (xSection.type == 12)                                           // HORIZ ELLIPSE
                        TokensTable[token_xsection][xslinks, 4] = findIndex(i, 0).ToString();
                    else if (xSection.type == 13)                                           // VERT ELLIPSE
                        TokensTable[token_xsection][xslinks, 4] = findIndex(i, 1).ToString();
                    else if (xSection.type == 14)                                           // ARCH
                        TokensTable[token_xsection][xslinks, 4] = findIndex(i, 2).ToString();
                    else if (xSection.type == 5)                                            // TRAPEZOIDAL
                        TokensTable[token_xsection][xslinks, 4] = xSection.aBot.ToString(CultureInfo.InvariantCulture);
                    else
                        TokensTable[token_xsection][xslinks, 4] = "0";

                    // Column 5 is filled only for TRAPEZOIDAL, as 2 × sBot − aBot. For example,
                    // sBot 1.5 and aBot 1 give "2".
                    if (xSection.type == 5)                                                 // TRAPEZOIDAL
                        TokensTable[token_xsection][xslinks, 5] = ((xSection.sBot * 2) - xSection.aBot).ToString(CultureInfo.InvariantCulture);
                    else
                        TokensTable[token_xsection][xslinks, 5] = "0";

                    // The barrel count comes from the last conduit pull and is written only for
                    // conduits. Orifices and weirs get an empty cell.
                    if (linkPull.type == 0)                                                 // CONDUIT
                        TokensTable[token_xsection][xslinks, 6] = conduit.barrels.ToString();
                    else
                        TokensTable[token_xsection][xslinks, 6] = "";

                    // A nonzero culvert code is written only for conduits, otherwise the cell is
                    // empty.
                    if (xSection.culvertCode != 0 && linkPull.type == 0)                    // CONDUIT CULVERT
                        TokensTable[token_xsection][xslinks, 7] = xSection.culvertCode.ToString();
                    else
                        TokensTable[token_xsection][xslinks, 7] = "";
                    xslinks++;
                }

                // A LOSSES row is added when any of the inlet, outlet or average loss or the
                // seepage rate is nonzero, for any link type.
                if (linkPull.cLossInlet != 0 || linkPull.cLossOutlet != 0 || linkPull.cLossAvg != 0 || linkPull.seepRate != 0)
                {
                    string[] losses = new string[6];
                    losses[0] = pullString;
                    // Loss coefficients strictly between 0 and 1 drop their leading zero before
                    // being written, so 0.5 becomes ".5".
                    string cPLossIn = (linkPull.cLossInlet > 0 && linkPull.cLossInlet < 1) ? linkPull.cLossInlet.ToString(CultureInfo.InvariantCulture).Substring(1) : linkPull.cLossInlet.ToString(CultureInfo.InvariantCulture);
                    string cPLossOut = (linkPull.cLossOutlet > 0 && linkPull.cLossOutlet < 1) ? linkPull.cLossOutlet.ToString(CultureInfo.InvariantCulture).Substring(1) : linkPull.cLossOutlet.ToString(CultureInfo.InvariantCulture);
                    // This is the same node1 and n1check test as in the conduit case. When it
                    // fails, inlet and outlet losses are swapped so they follow the swapped end
                    // nodes.
                    if (linkPull.node1.Equals(conduit.n1check))
                    {
                        losses[1] = cPLossIn;
                        losses[2] = cPLossOut;
                    }
                    else
                    {
                        losses[1] = cPLossOut;
                        losses[2] = cPLossIn;
                    }
                    losses[3] = linkPull.cLossAvg.ToString(CultureInfo.InvariantCulture);
                    // Unlike the type tables, which test hasFlapGate against 0, this column writes
                    // "YES" only when the value is exactly 1.
                    if (linkPull.hasFlapGate == 1)
                        losses[4] = "YES";
                    else
                        losses[4] = "NO";
                    losses[5] = linkPull.seepRate.ToString(CultureInfo.InvariantCulture);
                    lossRows.Add(losses);
                }
            }

            // store Loss infos in the token table
            gLosses = lossRows.ToArray();
            TokensTable[token_losses] = new string[gLosses.Length, 6];
            TokensRow[token_losses] = gLosses.Length;
            TokensCol[token_losses] = 6;
            TokensTableDesc[token_losses] = new string[gLosses.Length][];
            for (int i = 0; i < gLosses.Length; i++)
            {
                TokensTable[token_losses][i, 0] = gLosses[i][0];
                TokensTable[token_losses][i, 1] = gLosses[i][1];
                TokensTable[token_losses][i, 2] = gLosses[i][2];
                TokensTable[token_losses][i, 3] = gLosses[i][3];
                TokensTable[token_losses][i, 4] = gLosses[i][4];
                TokensTable[token_losses][i, 5] = gLosses[i][5];
            }
            // The list reference is cleared once its rows have been copied into the LOSSES table.
            lossRows = null;
        }

        #endregion
    }
}
