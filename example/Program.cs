/*
 * Builds a two-trace plot holding one sine and one cosine cycle, writes it to the path given as
 * the first command-line argument, and then prints that path.
 */
using System;
using System.Collections;
using System.Drawing;

namespace TrendingExampleCS
{
	class Program
	{
		static void Main(string[] args)
		{
			PlotFileWriter writer = new PlotFileWriter();
			writer.Name = "Example";
			// 200 samples at 0.005 each span 1.0 in total, so both traces cover exactly one cycle.
			writer.SamplePeriod = 0.005f;
			writer.DataSetCount = 2;
			writer.SampleCount = 200;
			writer.DataSetAddresses = new string[] { "F8:0", "F8:1" };
			writer.DataSetColors = new Color[] { Color.Red, Color.Blue };
			writer.PlotData = new ArrayList[] { new ArrayList(), new ArrayList() };
			for (int j = 0; j < writer.SampleCount; j++)
			{
				// One full cycle over the capture
				double angle = 2 * Math.PI * j / writer.SampleCount;
				writer.PlotData[0].Add((float)Math.Sin(angle));
				writer.PlotData[1].Add((float)Math.Cos(angle));
			}
			writer.WriteRMCToolsPlotFile(args[0]);
			Console.WriteLine("Wrote " + args[0]);
		}
	}
}
