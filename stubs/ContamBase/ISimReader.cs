// Stand-in for NIST's ContamBase results reader (ISimReader), written from its callers in ContamRV (src/).
using System.Collections.Generic;
using ContamBase.nsIcons;

namespace ContamBase
{
	/// <summary>
	/// The results of one simulation (.sim) plus the 1D zone results (.rxr/.rz1), as the viewer sees them:
	/// a current date and time step, and read functions that copy the results of that step into the
	/// project's zones, junctions, paths and ducts. clsProject.Results holds one.
	/// </summary>
	public interface ISimReader
	{
		#region Open / close

		/// <summary>Reads a results file for the project. True on success; problems go to clsProject.MessagePasser.</summary>
		bool SimOpen(string path, clsProject project);

		/// <summary>Forgets the open results.</summary>
		void SimClose();

		/// <summary>A new reader of the same kind (clsProject uses it to start over).</summary>
		ISimReader CreateNew();

		/// <summary>Zone (and junction) pressures, temperatures and densities are in the results.</summary>
		bool ZoneFlowDataAvailable { get; }

		/// <summary>Zone (and junction) concentrations are in the results.</summary>
		bool ZoneMassDataAvailable { get; }

		/// <summary>Path, duct and terminal flows are in the results.</summary>
		bool LinkDataAvailable { get; }

		#endregion

		#region Date and time

		/// <summary>First day of the run (day of the year, 1..365).</summary>
		short StartDate { get; }

		/// <summary>The current time step, 1-based, counted from the start of the run.</summary>
		int TimeIndex { get; }

		/// <summary>The time of the current step as "HH:MM:SS".</summary>
		string currentTimeString { get; }

		/// <summary>Moves to a step (1-based from the start of the run); clamps below the first step, past the last step stops at the last one and reports the end of the run.</summary>
		void SetTimeIndex(int index);

		/// <summary>Moves to a day of the run ("Jan01"), keeping the time of day where the day has it.</summary>
		void SetDate(string dateText);

		/// <summary>Moves to a day of the run (day of the year), keeping the time of day where the day has it.</summary>
		void SetDate(short day);

		/// <summary>Moves to a time ("HH:MM:SS") of the current day.</summary>
		void SetTime(string timeText);

		/// <summary>The times (seconds of the day) of the steps of the current day.</summary>
		List<int> TimesInCurrentDay();

		/// <summary>The days of the run (days of the year, in run order).</summary>
		List<short> DaysInSim();

		#endregion

		#region Results of the current step

		/// <summary>Zone and junction pressure, temperature and density.</summary>
		void ReadAllCurrentNodeConditions();

		/// <summary>Zone and junction concentrations.</summary>
		void ReadAllCurrentNodeConcentrations();

		/// <summary>Path and duct flows and pressure differences, terminal flows.</summary>
		void ReadAllCurrentLinkFlows();

		/// <summary>Ambient temperature, pressure, wind and concentrations.</summary>
		void ReadCurrentAmbientConditions();

		/// <summary>Reads the 1D zone cross-reference: sets Zone.numberOfCells. False on success.</summary>
		bool ReadRxr(string path, IconList<Zone> zoneList);

		/// <summary>Fills Zone.cellData of the 1D zones for one species (1-based) at the current step. False on success.</summary>
		bool ReadRz1(string path, int contamNumber, IconList<Zone> zoneList);

		#endregion
	}
}
