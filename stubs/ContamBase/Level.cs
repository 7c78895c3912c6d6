// Stand-in for NIST's ContamBase library (written from its callers): building levels.
using System.Collections.Generic;
using ContamBase.nsIcons;

namespace ContamBase.nsLevel
{
	/// <summary>A level of the building: its SketchPad icons.</summary>
	public interface ILevel
	{
		string Name { get; }

		/// <summary>Level number; 1 is the lowest level.</summary>
		int nr { get; }

		/// <summary>Height of the level's floor [m].</summary>
		float refht { get; }

		/// <summary>Height of the level [m].</summary>
		float delht { get; }

		/// <summary>The icons of the level (0-based list).</summary>
		List<clsIcon> Icons { get; }
	}

	/// <summary>A level read from a project file.</summary>
	public class Level : ILevel
	{
		public Level(int nr, string name, float refht, float delht)
		{
			this.nr = nr;
			this.Name = name;
			this.refht = refht;
			this.delht = delht;
			this.Icons = new List<clsIcon>();
		}

		public string Name { get; set; }

		public int nr { get; set; }

		public float refht { get; set; }

		public float delht { get; set; }

		public List<clsIcon> Icons { get; private set; }

		public override string ToString()
		{
			return this.Name;
		}
	}
}
