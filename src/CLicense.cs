using System;
using System.Windows.Forms;
using EasiReportsMetadata;
using Microsoft.Win32;


namespace EasiReports
{
	/// <summary>
	/// Summary description for CLicense.
	/// </summary>
	public class CLicense : ILicense
	{
		/// <summary>
		/// Subkey under HKEY_CLASSES_ROOT that holds the install day, month and year.
		/// </summary>
		private const string m_sRegKey = "SOS.ER1";
		private static bool   s_bRun = false;
		private static bool	  s_bEvaluate = false;
		private	static string s_sApplication = null;

		/// <summary>
		/// Static twin of bRun so that CMetadata can test the licence without an instance.
		/// </summary>
		public static bool sbRun {
			get {
				return s_bRun;
				}
			}
		/// <summary>
		/// True if OK to run
		/// </summary>
		public bool bRun {
			get {
				return s_bRun;
				}
			}
		/// <summary>
		/// True if running in evaluation mode
		/// </summary>
		public bool bEvaluate {
			get {
				return s_bEvaluate;
				}
			}

		/// <summary>
		/// CLicense constructor
		/// </summary>
		public CLicense()
		{
		}

		/// <summary>
		/// Prepare for evaluation
		/// </summary>
		public void Set(string sApplication, string sKey)
		{
			s_sApplication = sApplication;
			// if evaluating, create the registry entries
			if (s_sApplication == "EasiReporter") {
				RegistryKey key = Registry.ClassesRoot;
				RegistryKey skey = key.OpenSubKey(m_sRegKey);
				if (skey == null) {
					skey = key.CreateSubKey(m_sRegKey);
					skey.SetValue("Day",System.DateTime.Now.Day);
					skey.SetValue("Month",System.DateTime.Now.Month);
					skey.SetValue("Year",System.DateTime.Now.Year);
					}
				}

			// Evaluation mode applies only when the key fails and trial days remain, so a valid
			// key never reports evaluation.
			s_bEvaluate = !bIsValidKey(sKey) && iEvaluateDaysLeft > 0;
			s_bRun = s_bEvaluate || bIsValidKey(sKey);
			}
		/// <summary>
		/// Number of days left in evaluation
		/// </summary>
		public int iEvaluateDaysLeft
		{
			get {

				// Any other application name, or a missing subkey, means no trial days at all.
				if (s_sApplication != "EasiReporter") return 0;
				RegistryKey key = Registry.ClassesRoot;
				RegistryKey skey = key.OpenSubKey(m_sRegKey);
				if (skey == null) return 0;

				// These casts assume the three values were stored as integers by Set; a missing or
				// differently typed value throws here.
				int iInstallDay = (int)skey.GetValue("Day");
				int iInstallMonth = (int)skey.GetValue("Month");
				int iInstallYear = (int)skey.GetValue("Year");
		
				DateTime dtInstall = new DateTime(iInstallYear,iInstallMonth,iInstallDay);
				TimeSpan ts = DateTime.Now - dtInstall;
				int iDays = ts.Days;
				// The trial lasts 30 days counted from the stored install date; a clock set
				// earlier than that date gives a negative span and ends the trial rather than
				// extending it.
				if (iDays >= 0 && iDays < 30) return 30 - iDays;
				return 0;
				}
			}

		/// <summary>
		/// True if the key is valid
		/// </summary>
		public bool bIsValidKey(string sKey)
		{
			// A null key passes this test and fails on Split below.
			if (sKey == "") return false;

			// Decode the key
			string [] Fields = sKey.Split(new char[1] {';'} );
			if (Fields.Length != 5) return false;

			// First field must be licanes
			if (Fields[0] != "BuiltNicer") return false;

			// Second field must be the version
			if (Fields[1] != "1") return false;

			// Calculate the check value for the key
			int check = 0;
			check += 0x01 << 24;
			// An empty third field throws here, because there is no first character to read.
			check += (int)Fields[2][0] << 16;
			check += (int)Fields[2][Fields[2].Length-1] << 8;
			check += Fields[2].Length;

			// Check the key
			try {
				if (check != int.Parse(Fields[3])) return false;
				} catch { return false; }
			return true;
		}
	}
}
