// Stand-in for NIST's ContamBase library (written from its callers): the project's contaminants.
using System.Collections.Generic;
using ContamBase.nsElements;

namespace ContamBase.nsLibraries
{
	/// <summary>The contaminants of a project, in the order of the project file's contaminant list.</summary>
	public class clsContamLibrary
	{
		private readonly List<ISpecies> contaminants = new List<ISpecies>();
		private ISpecies prototype = new Species();

		/// <summary>Number of contaminants.</summary>
		public int nCtms
		{
			get { return this.contaminants.Count; }
		}

		/// <summary>Species read afterwards are created with <paramref name="prototypeSpecies"/>.CreateNew().</summary>
		public void OverrideSpeciesObject(ISpecies prototypeSpecies)
		{
			this.prototype = prototypeSpecies ?? new Species();
		}

		/// <summary>The contaminant with 0-based index <paramref name="index"/>.</summary>
		public ISpecies getCtmByIndex(int index)
		{
			return this.contaminants[index];
		}

		/// <summary>A new species of the kind set by OverrideSpeciesObject.</summary>
		internal ISpecies NewSpecies()
		{
			return this.prototype.CreateNew();
		}

		internal void Add(ISpecies species)
		{
			this.contaminants.Add(species);
		}

		internal void Clear()
		{
			this.contaminants.Clear();
		}
	}
}
