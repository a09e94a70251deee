/*
 * Checks that CLicense refuses malformed keys, and that an evaluation run is allowed while another
 * application name stops CReport and CMetadata from being made.
 */
using System.ComponentModel;
using EasiReports;
using Xunit;

public class LicenseTest : TestHelper
{
	[Fact]
	public void MalformedKeysAreRejected()
	{
		CLicense license = new CLicense();
		Assert.False(license.bIsValidKey(""));
		Assert.False(license.bIsValidKey("BuiltNicer;1;abc;0"));
		Assert.False(license.bIsValidKey("Other;1;abc;0;x"));
		Assert.False(license.bIsValidKey("BuiltNicer;2;abc;0;x"));
		Assert.False(license.bIsValidKey("BuiltNicer;1;abc;zero;x"));
		Assert.False(license.bIsValidKey("BuiltNicer;1;abc;0;x"));
	}

	[Fact]
	public void EvaluationRunsAndOtherApplicationsDoNot()
	{
		CLicense license = new CLicense();
		Assert.True(license.bRun);
		Assert.True(license.bEvaluate);
		// The TestHelper constructor starts each test inside the 30-day evaluation, so some days
		// remain.
		Assert.InRange(license.iEvaluateDaysLeft, 1, 30);
		try
		{
			license.Set("Other", "");
			Assert.False(license.bRun);
			Assert.Throws<LicenseException>(() => new CReport());
			Assert.Throws<LicenseException>(() => new CMetadata());
		}
		finally
		{
			// CLicense state is static, so it is reset here even on failure, or later tests would
			// see "Other".
			license.Set("EasiReporter", "");
		}
	}
}
