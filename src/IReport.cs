/*
 * Two interfaces: a report with a connection string, a metadata source and file save/load, and a
 * control that receives a report.
 */
namespace EasiReports {
	#region IReport
	public interface IReport {
		string sConnection {
			get;
			set;
		}

		IMetadata IMetadata {
			get;
			set;
		}

    bool SaveToFile(string filename);

    bool LoadFromFile(string filename);
	}
	#endregion

	#region IReportControl
	public interface IReportControl {
		void SetReport(IReport r);
	}
	#endregion
}
