using System;
using System.IO;
using EvnoMex;

namespace Example
{
    /// <summary>
    /// Reads an input file, prints its table summary and what the checks find, and writes a copy
    /// of it beside the input.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: Example <input file>");
                return 2;
            }
            string file = Path.GetFullPath(args[0]);
            SWMM5INP inp = new SWMM5INP();
            inp.sPath = Path.GetDirectoryName(file);
            inp.sFileName = Path.GetFileName(file);
            if (!inp.Read())
            {
                Console.Write(inp.ErrorMsg);
                return 1;
            }
            Console.Write(inp.reportTableRows());

            inp.ErrorMsg = "";
            inp.CheckMissingCoordinates(false);
            Console.Write(inp.ErrorMsg);
            Console.Write(inp.DetectDuplicatedNodes(0.01, false));

            inp.sFileName = Path.GetFileNameWithoutExtension(file) + "_copy.inp";
            inp.Write();
            Console.WriteLine("Written " + Path.Combine(inp.sPath, inp.sFileName));
            return 0;
        }
    }
}
