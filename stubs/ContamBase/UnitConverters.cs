// Stand-in for NIST's ContamBase library (written from its callers): unit converters from the internal SI values
// (Pa, K, kg/m3, kg/s mass flow, kg/kg mass fraction) to the display units of UnitStrings and back.
using System;
using ContamBase.nsElements;

namespace ContamBase.nsUnits
{
	/// <summary>Base of the converters: display = internal * factor + offset.</summary>
	public abstract class UnitConverterBase
	{
		/// <summary>Converts <paramref name="value"/> to (From) or from (To) the unit with index <paramref name="units"/>.</summary>
		public delegate double UnitConverterFunction(double value, short units, UnitDirection direction);

		/// <summary>Density of standard air (20 °C, 101325 Pa) [kg/m3], for volume flows and per-volume concentrations.</summary>
		public const double StandardAirDensity = 1.2041;

		/// <summary>Molar mass of dry air [kg/kmol].</summary>
		public const double AirMolarMass = 28.9645;

		/// <summary>A display unit: its name and the linear relation to the internal value.</summary>
		protected struct Unit
		{
			public readonly string Name;
			public readonly double Factor;
			public readonly double Offset;

			public Unit(string name, double factor, double offset = 0.0)
			{
				this.Name = name;
				this.Factor = factor;
				this.Offset = offset;
			}
		}

		/// <summary>Applies unit <paramref name="units"/> of <paramref name="table"/>; an index outside the table leaves the value as it is.</summary>
		protected static double Convert(Unit[] table, double value, short units, UnitDirection direction)
		{
			if (units < 0 || units >= table.Length)
			{
				return value;
			}

			return Linear(value, table[units].Factor, table[units].Offset, direction);
		}

		protected static double Linear(double value, double factor, double offset, UnitDirection direction)
		{
			if (direction == UnitDirection.ConvertTo)
			{
				return (value - offset) / factor;
			}

			return value * factor + offset;
		}

		protected static string[] Names(Unit[] table)
		{
			string[] names = new string[table.Length];
			for (int i = 0; i < table.Length; i++)
			{
				names[i] = table[i].Name;
			}

			return names;
		}
	}

	/// <summary>Pressures (internal Pa).</summary>
	public class PressureConverter : UnitConverterBase
	{
		private static readonly Unit[] Units =
		{
			new Unit("Pa", 1.0),
			new Unit("kPa", 1.0e-3),
			new Unit("mbar", 1.0e-2),
			new Unit("in H2O", 1.0 / 249.08891),
			new Unit("mm H2O", 1.0 / 9.80665),
			new Unit("in Hg", 1.0 / 3386.389),
			new Unit("psi", 1.0 / 6894.7573)
		};

		public static double UnitConvert(double value, short units, UnitDirection direction)
		{
			return Convert(Units, value, units, direction);
		}

		public static string[] UnitNames()
		{
			return Names(Units);
		}
	}

	/// <summary>Pressure differences (internal Pa).</summary>
	public class PressureDiffConverter : UnitConverterBase
	{
		private static readonly Unit[] Units =
		{
			new Unit("Pa", 1.0),
			new Unit("kPa", 1.0e-3),
			new Unit("mbar", 1.0e-2),
			new Unit("in H2O", 1.0 / 249.08891),
			new Unit("mm H2O", 1.0 / 9.80665),
			new Unit("psi", 1.0 / 6894.7573)
		};

		public static double UnitConvert(double value, short units, UnitDirection direction)
		{
			return Convert(Units, value, units, direction);
		}

		public static string[] UnitNames()
		{
			return Names(Units);
		}
	}

	/// <summary>Temperatures (internal K).</summary>
	public class TemperatureConverter : UnitConverterBase
	{
		private static readonly Unit[] Units =
		{
			new Unit("K", 1.0),
			new Unit("°C", 1.0, -273.15),
			new Unit("°F", 1.8, -459.67),
			new Unit("°R", 1.8)
		};

		public static double UnitConvert(double value, short units, UnitDirection direction)
		{
			return Convert(Units, value, units, direction);
		}

		public static string[] UnitNames()
		{
			return Names(Units);
		}
	}

	/// <summary>Densities (internal kg/m3).</summary>
	public class DensityConverter : UnitConverterBase
	{
		private static readonly Unit[] Units =
		{
			new Unit("kg/m³", 1.0),
			new Unit("g/m³", 1.0e3),
			new Unit("lb/ft³", 1.0 / 16.018463)
		};

		public static double UnitConvert(double value, short units, UnitDirection direction)
		{
			return Convert(Units, value, units, direction);
		}

		public static string[] UnitNames()
		{
			return Names(Units);
		}
	}

	/// <summary>Air flows (internal kg/s mass flow; volume flows at standard air density).</summary>
	public class FlowConverter : UnitConverterBase
	{
		private static readonly Unit[] Units =
		{
			new Unit("kg/s", 1.0),
			new Unit("kg/h", 3600.0),
			new Unit("lb/h", 3600.0 / 0.45359237),
			new Unit("m³/s", 1.0 / StandardAirDensity),
			new Unit("m³/h", 3600.0 / StandardAirDensity),
			new Unit("L/s", 1000.0 / StandardAirDensity),
			new Unit("cfm", 1.0 / StandardAirDensity / 4.719474432e-4)
		};

		public static double UnitConvert(double value, short units, UnitDirection direction)
		{
			return Convert(Units, value, units, direction);
		}

		public static string[] UnitNames()
		{
			return Names(Units);
		}
	}

	/// <summary>
	/// Concentrations (internal kg of species per kg of air). The unit sets depend on the species
	/// (UnitTypes ConcentrationM .. ConcentrationN); the factors of ppm/ppb need the molar mass, those of particle
	/// counts the particle diameter and density of <see cref="SpeciesForConversion"/>.
	/// </summary>
	public class ConcentrationConverter : UnitConverterBase
	{
		private enum Kind
		{
			Mass,
			Volume,
			Molar,
			Particles
		}

		private struct ConcUnit
		{
			public readonly string Name;
			public readonly Kind Kind;
			public readonly double Scale;

			public ConcUnit(string name, Kind kind, double scale)
			{
				this.Name = name;
				this.Kind = kind;
				this.Scale = scale;
			}
		}

		private static readonly ConcUnit[] MassUnits =
		{
			new ConcUnit("kg/kg", Kind.Mass, 1.0),
			new ConcUnit("g/kg", Kind.Mass, 1.0e3),
			new ConcUnit("mg/kg", Kind.Mass, 1.0e6),
			new ConcUnit("µg/kg", Kind.Mass, 1.0e9)
		};

		private static readonly ConcUnit[] DensityUnits =
		{
			new ConcUnit("kg/m³", Kind.Volume, 1.0),
			new ConcUnit("g/m³", Kind.Volume, 1.0e3),
			new ConcUnit("mg/m³", Kind.Volume, 1.0e6),
			new ConcUnit("µg/m³", Kind.Volume, 1.0e9),
			new ConcUnit("ppm", Kind.Molar, 1.0e6),
			new ConcUnit("ppb", Kind.Molar, 1.0e9)
		};

		private static readonly ConcUnit[] ParticleUnits =
		{
			new ConcUnit("#/m³", Kind.Particles, 1.0),
			new ConcUnit("#/L", Kind.Particles, 1.0e-3),
			new ConcUnit("#/cm³", Kind.Particles, 1.0e-6)
		};

		private static readonly ConcUnit[] UnitsM = MassUnits;
		private static readonly ConcUnit[] UnitsMD = Join(MassUnits, DensityUnits);
		private static readonly ConcUnit[] UnitsMP = Join(MassUnits, ParticleUnits);
		private static readonly ConcUnit[] UnitsMDP = Join(Join(MassUnits, DensityUnits), ParticleUnits);
		private static readonly ConcUnit[] UnitsP = ParticleUnits;
		private static readonly ConcUnit[] UnitsN = { MassUnits[0] };

		/// <summary>The species whose molar mass and particle data the conversions use.</summary>
		public static ISpecies SpeciesForConversion;

		#region Conversions
		/// <summary>Converts with the unit set of SpeciesForConversion (M when none is set).</summary>
		public static double UnitConvert(double value, short units, UnitDirection direction)
		{
			UnitTypes type = SpeciesForConversion != null ? SpeciesForConversion.GetConcUnitType() : UnitTypes.ConcentrationM;
			switch (type)
			{
				case UnitTypes.ConcentrationMD:
				case UnitTypes.ConcentrationMDP:
					return UnitConvert_All(value, units, direction);
				case UnitTypes.ConcentrationMP:
					return Unit_Convert_MP(value, units, direction);
				case UnitTypes.ConcentrationP:
					return Unit_Convert_P(value, units, direction);
				case UnitTypes.ConcentrationN:
					return Unit_Convert_N(value, units, direction);
				default:
					return Unit_Convert_M(value, units, direction);
			}
		}

		/// <summary>Units of the MD and MDP sets (MD is the first part of MDP).</summary>
		public static double UnitConvert_All(double value, short units, UnitDirection direction)
		{
			return Convert(UnitsMDP, value, units, direction);
		}

		public static double Unit_Convert_M(double value, short units, UnitDirection direction)
		{
			return Convert(UnitsM, value, units, direction);
		}

		public static double Unit_Convert_MP(double value, short units, UnitDirection direction)
		{
			return Convert(UnitsMP, value, units, direction);
		}

		public static double Unit_Convert_P(double value, short units, UnitDirection direction)
		{
			return Convert(UnitsP, value, units, direction);
		}

		public static double Unit_Convert_N(double value, short units, UnitDirection direction)
		{
			return Convert(UnitsN, value, units, direction);
		}
		#endregion

		/// <summary>Display names of a unit set.</summary>
		public static string[] UnitNames(UnitTypes type)
		{
			ConcUnit[] table = Table(type);
			string[] names = new string[table.Length];
			for (int i = 0; i < table.Length; i++)
			{
				names[i] = table[i].Name;
			}

			return names;
		}

		#region Helpers
		private static ConcUnit[] Table(UnitTypes type)
		{
			switch (type)
			{
				case UnitTypes.ConcentrationMD:
					return UnitsMD;
				case UnitTypes.ConcentrationMP:
					return UnitsMP;
				case UnitTypes.ConcentrationMDP:
					return UnitsMDP;
				case UnitTypes.ConcentrationP:
					return UnitsP;
				case UnitTypes.ConcentrationN:
					return UnitsN;
				default:
					return UnitsM;
			}
		}

		/// <summary>
		/// Applies unit <paramref name="units"/> of <paramref name="table"/>. The value is left as it is when the
		/// index is outside the table or the species lacks the data the unit needs.
		/// </summary>
		private static double Convert(ConcUnit[] table, double value, short units, UnitDirection direction)
		{
			if (units < 0 || units >= table.Length)
			{
				return value;
			}

			double factor = Factor(table[units]);
			if (double.IsNaN(factor) || factor <= 0.0)
			{
				return value;
			}

			return Linear(value, factor, 0.0, direction);
		}

		/// <summary>Display value per internal kg/kg.</summary>
		private static double Factor(ConcUnit unit)
		{
			ISpecies species = SpeciesForConversion;
			switch (unit.Kind)
			{
				case Kind.Mass:
					return unit.Scale;
				case Kind.Volume:
					// kg/kg * kg(air)/m3 = kg/m3
					return unit.Scale * StandardAirDensity;
				case Kind.Molar:
					// mole fraction = mass fraction * M(air) / M(species)
					if (species == null || species.MolarMass <= 0)
					{
						return double.NaN;
					}

					return unit.Scale * AirMolarMass / species.MolarMass;
				case Kind.Particles:
					// particles per m3 = (kg/kg * kg(air)/m3) / mass of one particle
					if (species == null || species.ParticleDiameter <= 0 || species.ParticleDensity <= 0)
					{
						return double.NaN;
					}

					double d = species.ParticleDiameter;
					double particleMass = species.ParticleDensity * Math.PI / 6.0 * d * d * d;
					return unit.Scale * StandardAirDensity / particleMass;
				default:
					return double.NaN;
			}
		}

		private static ConcUnit[] Join(ConcUnit[] a, ConcUnit[] b)
		{
			ConcUnit[] all = new ConcUnit[a.Length + b.Length];
			a.CopyTo(all, 0);
			b.CopyTo(all, a.Length);
			return all;
		}
		#endregion
	}
}
