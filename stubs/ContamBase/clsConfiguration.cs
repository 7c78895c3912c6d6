// Stand-in for NIST's ContamBase library (written from its callers): settings a project is created with.
namespace ContamBase
{
	/// <summary>Settings for a new clsProject. The viewer uses the defaults; there are none to set.</summary>
	public class clsConfiguration
	{
	}
}
