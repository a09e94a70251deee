/*
 * Saves and restores page settings through custom .NET serialization. GetObjectData writes a
 * version number, the paper size and paper source kinds, the orientation and the four margins, and
 * the serialization constructor reads them back under the same keys. Paper size and source are
 * restored by matching the stored kinds against the lists of the current PrinterSettings.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Drawing.Design;

namespace EasiReports
{
	[Serializable]
	internal class CPageSettings : PageSettings, ISerializable
	{
		public CPageSettings()
		{
		}

		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			try
			{
				info.AddValue( "PageSettingsVersion", 1 );

				// Only the kind enums are stored, so restoring depends on the target printer
				// offering a paper size or source of that kind.
				info.AddValue( "PageSettingsPaperSizeKind", PaperSize.Kind );
				info.AddValue( "PageSettingsPaperSourceKind", PaperSource.Kind );

				info.AddValue( "PageSettingsLandscape", Landscape );

				info.AddValue( "PageSettingsMarginsLeft", Margins.Left );
				info.AddValue( "PageSettingsMarginsRight", Margins.Right );
				info.AddValue( "PageSettingsMarginsTop", Margins.Top );
				info.AddValue( "PageSettingsMarginsBottom", Margins.Bottom );
			}
			catch( SerializationException e )
			{
				MessageBox.Show( e.ToString() );
			}
		}

		public CPageSettings( SerializationInfo info, StreamingContext context )
		{
			try
			{
				// The value is not used, but reading it throws if the key is absent, which sends
				// control to the catch below.
				info.GetInt32( "PageSettingsVersion" );

				PaperKind eKind = ( PaperKind )info.GetValue( "PageSettingsPaperSizeKind", typeof( PaperKind ) );
				// The loop does not stop at a match, so the last entry of that kind wins; with no
				// match the default paper size stays.
				foreach( PaperSize size in PrinterSettings.PaperSizes )
				{
					if( size.Kind == eKind )
					{
						PaperSize = size;
					}
				}

				PaperSourceKind eSourceKind = ( PaperSourceKind )info.GetValue( "PageSettingsPaperSourceKind", typeof( PaperSourceKind ) );
				foreach( PaperSource source in PrinterSettings.PaperSources )
				{
					if( source.Kind == eSourceKind )
					{
						PaperSource = source;
					}
				}

				Landscape = info.GetBoolean( "PageSettingsLandscape" );

				Margins.Left = info.GetInt32( "PageSettingsMarginsLeft" );
				Margins.Right = info.GetInt32( "PageSettingsMarginsRight" );
				Margins.Top = info.GetInt32( "PageSettingsMarginsTop" );
				Margins.Bottom = info.GetInt32( "PageSettingsMarginsBottom" );
			}
			catch( Exception e )
			{
				// A failure part way through shows the exception and leaves the settings not yet
				// read at their defaults.
				MessageBox.Show( e.ToString() );
			}
		}
	}
}
