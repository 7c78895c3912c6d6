/*
 * Scans the simulation results day by day to find peak values: the highest concentration of each
 * species over zones and junctions, the largest absolute zone pressure, and the largest absolute
 * path or duct flow and pressure difference. Each scan walks OverallDeltaDays days from StartDate.
 * On each day it points the reader's date, nstep and time_index at the same step, then reads that
 * day's node or link results into the icon lists passed in. Peaks use strict greater-than tests,
 * so the first day to reach a peak keeps it. Each scan restores the saved date and time index
 * before it returns.
 */
using System;
using ContamBase;
using ContamBase.nsIcons;
using ContamBase.nsDate;
using ContamBase.nsElements;
using ContamBase.nsLibraries;


namespace Contam_Results_Viewer
{
	public class ContamRVSimReader : clsSimReader
	{
		/// <summary>
		/// Result of FindMaxPressure; MaxZoneNumber is a 1-based zone index, and MaxDate stays
		/// "###" when no non-system zone has a nonzero pressure.
		/// </summary>
		public class MaxPressureInfo
		{
			public float MaxAbs;
			public string MaxDate;
			public int MaxZoneNumber;
			public string MaxLevelName;
		}
		/// <summary>
		/// Result of FindMaxFlow; paths and ducts share the number fields, so the matching type
		/// field tells which list MaxFlowNumber or MaxPressDiffNumber indexes.
		/// </summary>
		public class MaxFlowInfo
		{
			public enum enuMaxType  {  path,duct}
			public float MaxFlow;
			public float MaxAbsPressDiff;
			public string MaxFlowDate;
			public string MaxPressDiffDate;
			public enuMaxType MaxFlowType;
			public enuMaxType MaxPressDiffType;
			public int MaxFlowNumber;
			public int MaxPressDiffNumber;
			public string MaxFlowLevelName;
			public string MaxPressDiffLevelName;
		}


		public ContamRVSimReader():base()
		{

		}


		public override ISimReader CreateNew()
				{
					return new ContamRVSimReader();
				}

		/// <summary>
		/// Bit flags tested against Zone.flags; FindMaxPressure uses only the System bit (8).
		/// </summary>
		[FlagsAttribute]
		public enum ZoneFlagValues{None=0, vPressure=1, vContaminants=2, vTemperture=4, System=8 };



		/// <summary>
		/// Records in each species from ctmlib its highest concentration, the day, the 1-based zone
		/// or junction index and the level name. Species are paired with concentration columns by
		/// the index z, so the library order must match the ConcentrationResults order.
		/// </summary>
		public void FindMaxContamCCs(clsContamLibrary ctmlib, ContamBase.nsIcons.IconList<Zone> zoneList, ContamBase.nsIcons.IconList<Junction> jctList)
		{
			int z, i;
			// Save Our Place.
			int savedTimeIndex = this.TimeIndex;
			short savedDate = DateIndex;
			
			//Set Species 
			ContamRVSpecies s;
			// Initialize

			short dcounter;
			short d;
			for (dcounter = 0; dcounter <(base.OverallDeltaDays) ; dcounter++)
			{
				// For example, StartDate 360 and dcounter 10 give 370, which wraps to day 5.
				d = (short)(dcounter + this.StartDate);
				if (d > 365) d -= 365; //adjust for winter period

				// Set Date
				this.date = d;

				// Set nstep
				this.nstep = this.set_day_ofst();
				// The same step of every day is read: time_index is one past the offset
				// set_day_ofst returns for the current date.
				this.time_index = this.nstep + 1;

				//Read First Nodes
				this.ReadAllCurrentNodeConcentrations();



				for (z = 0; z < this.NumberOfContams; z++)
				{
					s = (ContamRVSpecies)ctmlib.getCtmByIndex(z);

					// Initialize;
					if (dcounter == 0)
					{
						// Reset only on the first day, so later days compare against the peak
						// carried forward; a species that never exceeds 0 keeps "###" and NotSet.
						s.MaxCCValue = 0;
						s.MaxCCDate = "###";
						s.MaxCCZoneNumber = 0;
						s.MaxCCLocationType = ContamRVSpecies.MaxCCLocationTypes.NotSet;
					}


					//For the current species find the max contam conc and the id. First Zones

					for (i = 1; i <= this.nzone; i++)
					{
						Zone zn = zoneList[(i)];
						if (zn.ConcentrationResults[z] > s.MaxCCValue)
						{
							s.MaxCCValue = zn.ConcentrationResults[z];
							s.MaxCCDate = DateUtilities.DayOfYear(this.date);
							s.MaxCCZoneNumber = i;
							s.MaxCCLocationType = ContamRVSpecies.MaxCCLocationTypes.Zone;
							s.MaxCCLevelName = zn.pld.Name;
						}
					}

					//For the current species find the max contam conc and the id. Now Junctions
					for (i = 1; i <= this.njct; i++)
					{
						ContamBase.nsIcons.Junction jnc = jctList[(i)];

						if (jnc.ConcentrationResults[z] > s.MaxCCValue)
						{
							s.MaxCCValue = jnc.ConcentrationResults[z];
							s.MaxCCDate = DateUtilities.DayOfYear(this.date);
							// Junction indices go into the same MaxCCZoneNumber field; the
							// Junction location type tells them apart from zones.
							s.MaxCCZoneNumber = i;
							s.MaxCCLocationType = ContamRVSpecies.MaxCCLocationTypes.Junction;
							s.MaxCCLevelName = jnc.ld.Name;
						}
					}

				}

			}
			// Clean Up
			this.time_index = savedTimeIndex;
			this.date = savedDate;
			// The date is restored first because set_day_ofst derives nstep from it.
			this.nstep = this.set_day_ofst();
		}


		/// <summary>
		/// Returns the largest absolute pressure over non-system zones across all days, with its
		/// day, 1-based zone index and level name.
		/// </summary>
		public MaxPressureInfo FindMaxPressure(ContamBase.nsIcons.IconList<Zone> zoneList)
		{
			int i;
			MaxPressureInfo mpi = new MaxPressureInfo();
			// Save Our Place.
			int savedTimeIndex = this.TimeIndex;


			// Initialize
			mpi.MaxDate = "###";
			mpi.MaxZoneNumber = 0;
			mpi.MaxAbs = 0;
			
			short dcounter;
			short d;
			short savedDate = DateIndex;
			for (dcounter = 0 ; dcounter <(base.OverallDeltaDays) ; dcounter++)
			{
				d = (short)(dcounter + this.StartDate);
				if (d > 365) d -= 365; //adjust for winter period

				// Set Date
				this.date = d;

				// Set nstep
				this.nstep = this.set_day_ofst();
				this.time_index = this.nstep + 1;

				//Read First Nodes
				this.ReadAllCurrentNodeConditions();

					//find the max contam pressure and the id. First Zones
					for (i = 1; i <= this.nzone; i++)
					{
						ContamBase.nsIcons.Zone z = zoneList[i];
						// Zones with the System bit set are left out of the search.
						if ((z.flags & (int)ZoneFlagValues.System) != (int)ZoneFlagValues.System)
						{

							if (Math.Abs(z.PressureResult) > mpi.MaxAbs)
							{
								mpi.MaxAbs = Math.Abs(z.PressureResult);
								mpi.MaxDate = DateUtilities.DayOfYear(this.date);
								mpi.MaxZoneNumber = i;
								mpi.MaxLevelName = zoneList[i].pld.Name;
							}
						}
					}
			

			}
			// Clean Up
			this.time_index = savedTimeIndex;
			this.date = savedDate;
			this.nstep = this.set_day_ofst();

			return mpi;

		}


		/// <summary>
		/// Finds the largest absolute flow and the largest absolute pressure difference across all
		/// days, checking paths and then ducts. Flow0Result and Flow1Result are both tested against
		/// the one MaxFlow, so the result is the larger magnitude of either. If nothing exceeds 0,
		/// the type fields keep their default, path.
		/// </summary>
		public MaxFlowInfo FindMaxFlow(ContamBase.nsIcons.IconList<Path> PathList, ContamBase.nsIcons.IconList<Duct>DuctList)
		{
			int i;
			MaxFlowInfo mfi = new MaxFlowInfo();
			// Save Our Place.
			int savedTimeIndex = this.TimeIndex;
			short savedDate = DateIndex;

			// Initialize
			mfi.MaxFlowDate = "###";
			mfi.MaxPressDiffDate = "###";
			mfi.MaxFlowNumber = 0;
			mfi.MaxPressDiffNumber = 0;
			mfi.MaxFlow = 0;
			mfi.MaxAbsPressDiff = 0;

			short dcounter;
			short d;
			for (dcounter = 0; dcounter < (base.OverallDeltaDays); dcounter++)
			{
				d = (short)(dcounter + this.StartDate);
				if (d > 365) d -= 365; //adjust for winter period

				// Set Date
				this.date = d;

				// Set nstep
				this.nstep = this.set_day_ofst();
				this.time_index = this.nstep + 1;
				this.ReadAllCurrentLinkFlows();


				//find the max flow and pressure diff. First Paths
				for (i = 1; i <= this.npath; i++)
				{
					Path p = PathList[i];
					if (Math.Abs(p.Flow0Result) > mfi.MaxFlow)
					{
						mfi.MaxFlow = Math.Abs(p.Flow0Result);
						mfi.MaxFlowDate = DateUtilities.DayOfYear(this.date);
						mfi.MaxFlowNumber = i;
						mfi.MaxFlowType = MaxFlowInfo.enuMaxType.path;
						mfi.MaxFlowLevelName = p.ld.Name;
					}
					if (Math.Abs(p.Flow1Result) > mfi.MaxFlow)
					{
						mfi.MaxFlow = Math.Abs(p.Flow1Result);
						mfi.MaxFlowDate = DateUtilities.DayOfYear(this.date);
						mfi.MaxFlowNumber = i;
						mfi.MaxFlowType = MaxFlowInfo.enuMaxType.path;
						mfi.MaxFlowLevelName = p.ld.Name;
					}
					if (Math.Abs(p.PressureDiffResult) > mfi.MaxAbsPressDiff)
					{
						mfi.MaxAbsPressDiff = Math.Abs(p.PressureDiffResult);
						mfi.MaxPressDiffDate = DateUtilities.DayOfYear(this.date);
						mfi.MaxPressDiffNumber = i;
						mfi.MaxPressDiffType = MaxFlowInfo.enuMaxType.path;
						mfi.MaxPressDiffLevelName = p.ld.Name;
					}
				}



				//find the max flow and pressure diff. Now Ducts
				for (i = 1; i <= this.ndct; i++)
				{
					Duct dct = DuctList[i];
					// A duct's level name comes through its jn junction.
					if (Math.Abs(dct.Flow0Result) > mfi.MaxFlow)
					{
						mfi.MaxFlow = Math.Abs(dct.Flow0Result);
						mfi.MaxFlowDate = DateUtilities.DayOfYear(this.date);
						mfi.MaxFlowNumber = i;
						mfi.MaxFlowType = MaxFlowInfo.enuMaxType.duct;
						mfi.MaxFlowLevelName = dct.jn.ld.Name;
					}
					if (Math.Abs(dct.Flow1Result) > mfi.MaxFlow)
					{
						mfi.MaxFlow = Math.Abs(dct.Flow1Result);
						mfi.MaxFlowDate = DateUtilities.DayOfYear(this.date);
						mfi.MaxFlowNumber = i;
						mfi.MaxFlowType = MaxFlowInfo.enuMaxType.duct;
						mfi.MaxFlowLevelName = dct.jn.ld.Name;
					}
					if (Math.Abs(dct.PressureDiffResult) > mfi.MaxAbsPressDiff)
					{
						mfi.MaxAbsPressDiff = Math.Abs(dct.PressureDiffResult);
						mfi.MaxPressDiffDate = DateUtilities.DayOfYear(this.date);
						mfi.MaxPressDiffNumber = i;
						mfi.MaxPressDiffType = MaxFlowInfo.enuMaxType.duct;
						mfi.MaxPressDiffLevelName = dct.jn.ld.Name;
					}
				}

			}
			// Clean Up
			this.time_index = savedTimeIndex;
			this.date = savedDate;
			this.nstep = this.set_day_ofst();

			return mfi;
			
		}

	}
}
