// Stand-in for NIST's ContamBase library (written from its callers): contaminant species.
using ContamBase.nsUnits;

namespace ContamBase.nsElements
{
	/// <summary>A contaminant species.</summary>
	public interface ISpecies
	{
		string Name { get; set; }

		/// <summary>Index of the display unit in the UnitStrings array of GetConcUnitType().</summary>
		short DefaultConcentrationUnits { get; set; }

		/// <summary>Molar mass [kg/kmol]; 0 when unknown.</summary>
		double MolarMass { get; }

		/// <summary>Mean particle diameter [m]; 0 for a gas.</summary>
		double ParticleDiameter { get; }

		/// <summary>Effective particle density [kg/m3]; 0 for a gas.</summary>
		double ParticleDensity { get; }

		/// <summary>The set of concentration units this species can be shown in.</summary>
		UnitTypes GetConcUnitType();

		/// <summary>A new, empty species of the same kind.</summary>
		ISpecies CreateNew();
	}

	/// <summary>A species as read from a project file.</summary>
	public class Species : ISpecies
	{
		public Species()
		{
			this.Name = string.Empty;
		}

		#region Properties
		/// <summary>Species number in the project file.</summary>
		public int nr { get; set; }

		public string Name { get; set; }

		public short DefaultConcentrationUnits { get; set; }

		public double MolarMass { get; set; }

		public double ParticleDiameter { get; set; }

		public double ParticleDensity { get; set; }

		/// <summary>True when the species is a particle (diameter and density known).</summary>
		public bool IsParticle
		{
			get { return this.ParticleDiameter > 0 && this.ParticleDensity > 0; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Mass fraction units always; per-volume and ppm/ppb units when the molar mass is known;
		/// particle counts when diameter and density are known.
		/// </summary>
		public UnitTypes GetConcUnitType()
		{
			bool molar = this.MolarMass > 0;
			if (this.IsParticle)
			{
				return molar ? UnitTypes.ConcentrationMDP : UnitTypes.ConcentrationMP;
			}

			return molar ? UnitTypes.ConcentrationMD : UnitTypes.ConcentrationM;
		}

		public virtual ISpecies CreateNew()
		{
			return new Species();
		}

		/// <summary>A new species of this kind (CreateNew) holding the base fields of <paramref name="source"/>.</summary>
		protected ISpecies CopySpecies(ISpecies source)
		{
			ISpecies copy = this.CreateNew();
			copy.Name = source.Name;
			copy.DefaultConcentrationUnits = source.DefaultConcentrationUnits;

			Species to = copy as Species;
			if (to != null)
			{
				to.MolarMass = source.MolarMass;
				to.ParticleDiameter = source.ParticleDiameter;
				to.ParticleDensity = source.ParticleDensity;
				Species from = source as Species;
				if (from != null)
				{
					to.nr = from.nr;
				}
			}

			return copy;
		}

		public override string ToString()
		{
			return this.Name;
		}
		#endregion
	}
}
