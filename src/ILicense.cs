/*
 * Interface with no behaviour here: Set receives an application and key, and bIsValidKey tests one
 * key.
 */
namespace EasiReports {
	public interface ILicense
	{
		void Set(string sApplication, string sKey);

		bool bRun 
		{ 
			get; 
		}

		bool bEvaluate 
		{ 
			get; 
		}

		int iEvaluateDaysLeft 
		{ 
			get; 
		}

		bool bIsValidKey(string sKey);
	}
}
