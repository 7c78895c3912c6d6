// Stand-in for NIST's ContamBase library (written from its callers): messages from the data layer to the user.
namespace ContamBase
{
	/// <summary>Passes messages of the data layer to whoever shows them (clsProject.MessagePasser).</summary>
	public class UserIO
	{
		public const int Information = 0;
		public const int Warning = 1;
		public const int Error = 2;

		/// <summary>A message for the user; <paramref name="severity"/> indexes strSeverity.</summary>
		public delegate void UserMessageEventHandler(int severity, string Message);

		public event UserMessageEventHandler UserMessageGenerated;

		/// <summary>Names of the severities 0, 1, 2.</summary>
		public string[] strSeverity = { "Information", "Warning", "Error" };

		/// <summary>Raises UserMessageGenerated (severity clamped to 0..2).</summary>
		public void SendMessage(int severity, string message)
		{
			if (severity < Information)
			{
				severity = Information;
			}
			else if (severity > Error)
			{
				severity = Error;
			}

			UserMessageEventHandler handler = this.UserMessageGenerated;
			if (handler != null)
			{
				handler(severity, message);
			}
		}
	}
}
