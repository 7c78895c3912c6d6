// Stand-in for NIST's ContamBase library (written from its callers): unit kinds, directions and display names.
namespace ContamBase.nsUnits
{
	/// <summary>Kinds of units.</summary>
	public enum UnitTypes
	{
		/// <summary>Mass fractions only.</summary>
		ConcentrationM = 0,

		/// <summary>Mass fractions, mass per volume and ppm/ppb (molar mass known).</summary>
		ConcentrationMD = 1,

		/// <summary>Mass fractions and particle counts.</summary>
		ConcentrationMP = 2,

		/// <summary>All concentration units.</summary>
		ConcentrationMDP = 3,

		/// <summary>Particle counts only.</summary>
		ConcentrationP = 4,

		/// <summary>No conversion (kg/kg).</summary>
		ConcentrationN = 5,

		Pressure = 6,
		Temperature = 7,
		Density = 8,
		Flow = 9
	}

	/// <summary>Direction of a unit conversion.</summary>
	public enum UnitDirection
	{
		/// <summary>From the internal SI value to the display unit.</summary>
		ConvertFrom = 0,

		/// <summary>From the display unit to the internal SI value.</summary>
		ConvertTo = 1
	}

	/// <summary>Display names of the units; a unit index (short) points into these arrays.</summary>
	public class UnitStrings
	{
		public string[] Pressure = PressureConverter.UnitNames();
		public string[] PressureDifference = PressureDiffConverter.UnitNames();
		public string[] Temperature = TemperatureConverter.UnitNames();
		public string[] Density = DensityConverter.UnitNames();
		public string[] Flow = FlowConverter.UnitNames();
		public string[] ConcentrationM = ConcentrationConverter.UnitNames(UnitTypes.ConcentrationM);
		public string[] ConcentrationMD = ConcentrationConverter.UnitNames(UnitTypes.ConcentrationMD);
		public string[] ConcentrationMP = ConcentrationConverter.UnitNames(UnitTypes.ConcentrationMP);
		public string[] ConcentrationMDP = ConcentrationConverter.UnitNames(UnitTypes.ConcentrationMDP);
		public string[] ConcentrationP = ConcentrationConverter.UnitNames(UnitTypes.ConcentrationP);
		public string[] ConcentrationN = ConcentrationConverter.UnitNames(UnitTypes.ConcentrationN);
	}
}
