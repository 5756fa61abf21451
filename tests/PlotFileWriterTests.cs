/*
 * These xUnit tests pin down the plot file that PlotFileWriter produces. Each test fills in the
 * writer's properties, writes the file to a temporary path, and queries the XML under
 * /PlotFolderRoot/Plot. The values checked are derived ones: converted addresses, hex pens, loop
 * and trigger counts, and sample rows. The tests also check behaviour on NaN samples, short data,
 * reused colours and empty captures.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Xml;
using Xunit;

namespace TrendingExampleCS
{
	public class PlotFileWriterTests
	{
		// Writes the plot file to a temporary path and reads it back
		static XmlDocument WriteAndRead(PlotFileWriter writer)
		{
			string path = Path.GetTempFileName();
			// The finally block deletes the temporary file even when writing or loading throws, so
			// a failing test leaves no file behind.
			try
			{
				writer.WriteRMCToolsPlotFile(path);
				XmlDocument doc = new XmlDocument();
				doc.Load(path);
				return doc;
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void WritesPlotFileFromCapturedDataSets()
		{
			PlotFileWriter writer = new PlotFileWriter();
			writer.CaputredDate = new DateTime(2026, 12, 13, 9, 41, 7, 125);
			writer.SamplePeriod = 0.005f;
			writer.LoopTime = 0.001f;
			writer.DeviceType = "RMC150";
			writer.DataSetCount = 2;
			writer.SampleCount = 3;
			writer.DataSetAddresses = new string[] { "F8:0", "F8:1" };
			writer.DataSetColors = new Color[] { Color.Red, Color.Blue };
			writer.PlotData = new ArrayList[]
			{
				new ArrayList(new object[] { 1.5f, float.NaN, 3.25f }),
				new ArrayList(new object[] { -2f, 7f, 0.5f })
			};

			XmlDocument doc = WriteAndRead(writer);

			XmlElement plot = (XmlElement)doc.SelectSingleNode("/PlotFolderRoot/Plot");
			Assert.Equal("2026-12-13 09:41:07.125", plot.GetAttribute("CapturedDT"));
			Assert.Equal("0.005", plot.GetAttribute("SamplePeriodS"));
			// LoopsPerInt is the sample period divided by the loop time: 0.005 / 0.001 = 5.
			Assert.Equal("5", plot.GetAttribute("LoopsPerInt"));
			Assert.Equal("2", plot.GetAttribute("Items"));
			Assert.Equal("RMC150", ((XmlElement)plot.SelectSingleNode("Controller")).GetAttribute("ControllerType"));
			XmlNodeList items = plot.SelectNodes("Item");
			Assert.Equal(2, items.Count);
			// The DF1 file number follows %MD and the element number follows the dot, so F8:0
			// becomes %MD8.0.
			Assert.Equal("%MD8.0", ((XmlElement)items[0]).GetAttribute("Address"));
			Assert.Equal("%MD8.1", ((XmlElement)items[1]).GetAttribute("Address"));
			XmlNodeList quantities = plot.SelectNodes("Quantity");
			// Pens are expected as hex RGB without leading zeros: red gives 0xFF0000, and blue
			// (0x0000FF) gives 0xFF.
			Assert.Equal("0xFF0000", ((XmlElement)quantities[0]).GetAttribute("Pen"));
			Assert.Equal("0xFF", ((XmlElement)quantities[1]).GetAttribute("Pen"));
			XmlElement trigger = (XmlElement)plot.SelectSingleNode("Trigger");
			// Interval equals SampleCount (3), Loops is 3 × 5 = 15, and CaptureIntMax is the last
			// sample index, 2.
			Assert.Equal("3", trigger.GetAttribute("Interval"));
			Assert.Equal("15", trigger.GetAttribute("Loops"));
			Assert.Equal("2", trigger.GetAttribute("CaptureIntMax"));
			XmlNodeList samples = plot.SelectNodes("Sample");
			// The NaN in sample 1 of the first data set means that row is expected to be left out,
			// so only intervals 0 and 2 remain.
			Assert.Equal(2, samples.Count);
			XmlElement first = (XmlElement)samples[0];
			XmlElement last = (XmlElement)samples[1];
			Assert.Equal("0", first.GetAttribute("Int"));
			Assert.Equal("1.5", first.GetAttribute("Item0"));
			Assert.Equal("-2", first.GetAttribute("Item1"));
			Assert.Equal("2", last.GetAttribute("Int"));
			Assert.Equal("3.25", last.GetAttribute("Item0"));
			Assert.Equal("0.5", last.GetAttribute("Item1"));

			// Short plot data throws, and the file is still closed
			writer.PlotData[1].RemoveAt(2);
			string path = Path.GetTempFileName();
			try
			{
				Assert.Throws<ArgumentOutOfRangeException>(delegate { writer.WriteRMCToolsPlotFile(path); });
				// Opening the file with FileShare.None succeeds only if the writer released its
				// handle after throwing.
				File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void ConvertsDF1AddressToIEC()
		{
			PlotFileWriter writer = new PlotFileWriter();
			// Multi-digit file and element numbers are expected to carry across unchanged.
			Assert.Equal("%MD8.3", writer.IECAddressFromDF1Address("F8:3"));
			Assert.Equal("%MD100.25", writer.IECAddressFromDF1Address("F100:25"));
		}

		[Fact]
		public void RepeatsColoursAndWritesEmptyCapture()
		{
			PlotFileWriter writer = new PlotFileWriter();
			writer.DataSetCount = 3;
			writer.SampleCount = 0;
			writer.DataSetAddresses = new string[] { "F8:0", "F8:1", "F8:2" };
			// There are three data sets but only two colours, so the third pen is expected to
			// reuse the first colour.
			writer.DataSetColors = new Color[] { Color.Red, Color.Blue };
			writer.PlotData = new ArrayList[] { new ArrayList(), new ArrayList(), new ArrayList() };

			XmlDocument doc = WriteAndRead(writer);

			XmlElement plot = (XmlElement)doc.SelectSingleNode("/PlotFolderRoot/Plot");
			XmlNodeList quantities = plot.SelectNodes("Quantity");
			Assert.Equal("0xFF0000", ((XmlElement)quantities[2]).GetAttribute("Pen"));
			// With zero samples, CaptureIntMax is expected to be SampleCount - 1 = -1, and no
			// Sample element is written.
			Assert.Equal("-1", ((XmlElement)plot.SelectSingleNode("Trigger")).GetAttribute("CaptureIntMax"));
			Assert.Empty(plot.SelectNodes("Sample"));
		}
	}
}
