// Stand-in for NIST's ContamBase library (written from its callers): unit kinds, directions and display names.
namespace ContamBase.nsUnits
{
	/// <summary>Kinds of units. The concentration kinds M..N have a second name each (ConcentrationM..ConcentrationN).</summary>
	public enum UnitTypes
	{
		/// <summary>Mass fractions only.</summary>
		M = 0,

		/// <summary>Mass fractions, mass per volume and ppm/ppb (molar mass known).</summary>
		MD = 1,

		/// <summary>Mass fractions and particle counts.</summary>
		MP = 2,

		/// <summary>All concentration units.</summary>
		MDP = 3,

		/// <summary>Particle counts only.</summary>
		P = 4,

		/// <summary>No conversion (kg/kg).</summary>
		N = 5,

		ConcentrationM = M,
		ConcentrationMD = MD,
		ConcentrationMP = MP,
		ConcentrationMDP = MDP,
		ConcentrationP = P,
		ConcentrationN = N,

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
		public string[] ConcentrationM = ConcentrationConverter.UnitNames(UnitTypes.M);
		public string[] ConcentrationMD = ConcentrationConverter.UnitNames(UnitTypes.MD);
		public string[] ConcentrationMP = ConcentrationConverter.UnitNames(UnitTypes.MP);
		public string[] ConcentrationMDP = ConcentrationConverter.UnitNames(UnitTypes.MDP);
		public string[] ConcentrationP = ConcentrationConverter.UnitNames(UnitTypes.P);
		public string[] ConcentrationN = ConcentrationConverter.UnitNames(UnitTypes.N);
	}
}
