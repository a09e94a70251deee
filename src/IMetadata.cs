/*
 * Interface: PromptForConnection returns a string, and Interrogate takes one and returns a bool.
 */
namespace EasiReports {
	#region IMetadata
	public interface IMetadata {
		string PromptForConnection();
		bool Interrogate(string sConnection);
	}
	#endregion
}
