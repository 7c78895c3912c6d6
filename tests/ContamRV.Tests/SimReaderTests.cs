using System.Collections.Generic;
using ContamBase;
using Contam_Results_Viewer;
using Xunit;

namespace ContamRV.Tests
{
	/// <summary>The results reader as ContamRVSimReader uses it (see SimTestFiles for the project and the results layout).</summary>
	public class SimReaderTests
	{
		// The runs below take three days over the end of the year (Dec30, Dec31, Jan01), two steps a day (0 and 12 h);
		// the maxima are searched at the first step of each day (steps 0, 2, 4).

		[Fact]
		public void FindMaxPressure_LargestMagnitudeOverTheDays_SystemZonePassedOver()
		{
			ContamRVSimReader reader = SimTestFiles.Open(SimTestFiles.Sim(364, 3, 2, new Dictionary<string, string>
			{
				["0z1"] = "25 293.15 1.2 6e-4",
				["2z3"] = "-40 293.15 1.2 6e-4",  // Loft, Upper, Dec31: the largest magnitude, negative
				["4z2"] = "30 293.15 1.2 6e-4",
				["4z4"] = "100 293.15 1.2 6e-4",  // system zone
			}), out clsProject project);

			ContamRVSimReader.MaxPressureInfo max = reader.FindMaxPressure(project.ZoneList);

			Assert.Equal(40f, max.MaxAbs);
			Assert.Equal("Dec31", max.MaxDate);
			Assert.Equal(3, max.MaxZoneNumber);
			Assert.Equal("Upper", max.MaxLevelName);
		}

		[Fact]
		public void FindMaxFlow_LargestFlowAndPressureDifferenceOverPathsAndDucts()
		{
			ContamRVSimReader reader = SimTestFiles.Open(SimTestFiles.Sim(364, 3, 2, new Dictionary<string, string>
			{
				["0p2"] = "0.2 -0.6 7",
				["2d1"] = "0.1 -0.8 9",   // largest flow: duct 1, Dec31
				["4p1"] = "0.3 0 -15",    // largest pressure difference: path 1, Jan01
			}), out clsProject project);

			ContamRVSimReader.MaxFlowInfo max = reader.FindMaxFlow(project.PathList, project.DuctList);

			Assert.Equal(0.8f, max.MaxFlow);
			Assert.Equal(ContamRVSimReader.MaxFlowInfo.enuMaxType.duct, max.MaxFlowType);
			Assert.Equal(1, max.MaxFlowNumber);
			Assert.Equal("Dec31", max.MaxFlowDate);
			Assert.Equal(15f, max.MaxAbsPressDiff);
			Assert.Equal(ContamRVSimReader.MaxFlowInfo.enuMaxType.path, max.MaxPressDiffType);
			Assert.Equal(1, max.MaxPressDiffNumber);
			Assert.Equal("Jan01", max.MaxPressDiffDate);
		}

		[Fact]
		public void TimeSteps_CountFromRunStart_ClampAtFirst_ReportEndPastLast()
		{
			ContamRVSimReader reader = SimTestFiles.Open(SimTestFiles.Sim(364, 3, 2, null), out clsProject project);
			List<bool> endFlags = new List<bool>();
			project.SimDateTimeValueChange += (date, index, first, last, steps, end) => endFlags.Add(end);

			reader.SetDate("Jan01");             // third day: four steps before it
			Assert.Equal(5, reader.TimeIndex);

			reader.SetTimeIndex(7);              // past the last step (6)
			Assert.Equal(6, reader.TimeIndex);
			Assert.True(endFlags[endFlags.Count - 1]);

			reader.SetTimeIndex(0);
			Assert.Equal(1, reader.TimeIndex);
			Assert.Equal((short)364, reader.DateIndex);
			Assert.False(endFlags[endFlags.Count - 1]);
			Assert.Equal(3, endFlags.Count);
		}

		[Fact]
		public void SimOpen_CountsDifferFromProject_FailsWithMessage()
		{
			List<string> messages = new List<string>();
			UserIO.UserMessageEventHandler listen = (severity, message) => messages.Add(message);
			clsProject.MessagePasser.UserMessageGenerated += listen;
			try
			{
				Assert.False(SimTestFiles.Open(SimTestFiles.Sim(1, 1, 2, null, nzone: 3), out clsProject project, out string simPath));
				Assert.Contains(messages, m => m.Contains(simPath) && m.Contains("3 zones"));
			}
			finally
			{
				clsProject.MessagePasser.UserMessageGenerated -= listen;
			}
		}
	}
}
