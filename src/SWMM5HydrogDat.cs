/*
 * Writes each basin's runoff hydrograph to a text file: a header naming the flow units, then per
 * basin its name and time/flow rows. ClipZeros trims zero-flow runs at both ends, and both Write
 * overloads print only the remaining range; one overload also updates a status label and progress
 * bar.
 */
using System.IO;
using System.Windows.Forms;
namespace EvnoMex
{
public class SWMM5HydrogDat
{
	/// <summary>
	/// Output path; each Write call creates or overwrites this file.
	/// </summary>
	private string fN;
	public SWMM5HydrogDat(string fileName)
	{
		fN=fileName;
	}
	public void Write(double TS, string [] names,
		double [] [] allData, string FlowUnits)
	{
		using(StreamWriter sw=new StreamWriter(fN))
		{
			sw.WriteLine(" Output hydrograph for each sub-basin. Note that");
			sw.WriteLine(" The first line is the basin ID");
			sw.WriteLine(" the first column is time in minutes");
			sw.WriteLine(" and the second column is runoff in "+
				FlowUnits+".");
			int i,j=0,k=0;
			for(int b=0;b<names.Length;++b)
			{
				sw.WriteLine(" "+names[b]);
				ClipZeros(allData[b],out j,out k);
				// Time is row index times TS, e.g. TS=5, i=3 prints 15.00; values below 10 get an
				// extra space so decimals align.
				for(i=j;i<=k;++i)
				sw.WriteLine("     "+(i*TS).ToString("F2")+
					(allData[b][i]<10?"     ":"    ")+allData[b][i].ToString("F3"));
			}
		}
	}
	public void Write(double TS, string [] names,
		double [] [] allData, ToolStripStatusLabel label,
		ToolStripProgressBar bar, string FlowUnits)
	{
		using(StreamWriter sw=new StreamWriter(fN))
		{
			bar.Maximum=names.Length;
			bar.Value=0;
			sw.WriteLine(" Output hydrograph for each sub-basin. Note that");
			sw.WriteLine(" The first line is the basin ID");
			sw.WriteLine(" the first column is time in minutes");
			sw.WriteLine(" and the second column is runoff in "+
				FlowUnits+".");
			int i,j=0,k=0;
			for(int b=0;b<names.Length;++b)
			{
				sw.WriteLine(" "+names[b]);
				ClipZeros(allData[b],out j,out k);
				for(i=j;i<=k;++i)
				sw.WriteLine("     "+(i*TS).ToString("F2")+
					(allData[b][i]<10?"     ":"    ")+allData[b][i].ToString("F3"));
				label.Text="Writing subcatchment "+(b+1).ToString()+" / "+
					names.Length.ToString();
				bar.Value=bar.Value+1;
				// Lets the form repaint between basins.
				Application.DoEvents();
			}
		}
	}
	/// <summary>
	/// Leaves one zero bordering the data: [0,0,5,3,0,0] gives lead 1 and trail 4. An empty array
	/// gives 0 and -1, so nothing prints.
	/// </summary>
	public void ClipZeros(double [] values, out int lead, out int trail)
	{
		int i=0;
		lead=0;trail=-1;
		while(i<=values.Length-1)
		{
			if(values[i]==0)
				lead=i;
			else
				i=values.Length;
			++i;
		}
		i=values.Length-1;
		trail=values.Length-1;
		while(i>0)
		{
			if(values[i]==0)
				trail=i;
			else
				i=-1;
			--i;
		}
	}
}
}
