/*
 * Prints a CReport by running its SQL over OLE DB and laying out report, page, group and detail
 * sections page by page. OnBeginPrint opens the connection and reader, each OnPrintPage draws one
 * page and sets HasMorePages, and OnEndPrint records the page count and closes the reader and
 * connection. A state machine walks the group headers, the detail section and the group footers
 * for each record. When a section does not fit, PrintSection sets m_bFinishedPage, and the step in
 * progress is carried in m_eContinueState to the next page. Group breaks are found by comparing
 * each group's alias field in the held record with the next row of the reader.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;

namespace EasiReports
{
	internal class CPrintDocument : PrintDocument
	{
		/// <summary>
		/// Page count of the last finished run; it is meaningful only once bMaxPageSet is true,
		/// which OnEndPrint sets.
		/// </summary>
		public int iMaxPage
		{
			get
			{
				return( m_iMaxPage );
			}
		}
		public bool bMaxPageSet
		{
			get
			{
				return( m_bMaxPageSet );
			}
		}

		private CReport m_report = null;
		private OleDbConnection m_connection = null;
		private OleDbDataReader m_reader = null;
		private int m_iPage = 0, m_iMaxPage = 0;
		private bool m_bMaxPageSet = false;
		/// <summary>
		/// Field name to value of the record being printed; m_htLastPrinted is a snapshot of it
		/// taken when a record's first section is drawn.
		/// </summary>
		private Hashtable m_htCurrent = null;
		private Hashtable m_htLastPrinted = null;
		private PrintPageEventArgs m_e = null;

		/// <summary>
		/// m_y is where the next section starts; m_yMax is the lowest it may reach, less the room
		/// reserved for the page footer.
		/// </summary>
		private int m_y;
		private int m_yMax;
		private bool m_bBeforeFirstRecord;
		private bool m_bFirstRecord;
		private bool m_bLastRecord;
		private bool m_bTopOfPage;
		private bool m_bPageBreakAfter;
		private bool m_bFinishedPage;
		private bool m_bFinishedReport;
		private bool m_bNewRecord;
		private bool m_bPrintPageHeader;
		/// <summary>
		/// These index alSectionPairs: m_iSectionPair and its Max select the group headers printed
		/// before the held record, the Next pair the group footers printed after it, and -1 means
		/// none.
		/// </summary>
		private int m_iSectionPairMax;
		private int m_iSectionPair;
		private int m_iNextSectionPairMax;
		private int m_iNextSectionPair;

		private enum eState
		{
			eNone, eReportHeader, ePageHeader, eHeaders, eDetails, eFooters, ePageFooter, eReportFooter
		}
		/// <summary>
		/// m_eContinueState carries the step in progress across pages, so a record cut off by a
		/// page break resumes at the same step.
		/// </summary>
		private eState m_eState = eState.eNone;
		private eState m_eContinueState = eState.eNone;

		public CPrintDocument( CReport r )
		{
			m_report = r;

			// The report's page and printer settings become this document's defaults.
			this.DefaultPageSettings = m_report.pageSettings;

			this.PrinterSettings = m_report.printerSettings;

			this.DocumentName = "EasiReport";
		}

		protected override void OnBeginPrint( PrintEventArgs e )
		{
			base.OnBeginPrint( e );

			// All run state is reset below, so each print run starts from the first row.
			m_connection = new OleDbConnection( m_report.sConnection );
			OleDbCommand command = m_connection.CreateCommand();
			command.CommandText = m_report.sql;
			m_connection.Open();
			try
			{
				m_reader = command.ExecuteReader();
			}
			catch
			{
				// OnEndPrint does not run after a failed begin, so the connection is closed here.
				m_connection.Close(); m_connection.Dispose(); m_connection = null;
				throw;
			}

			// Column names come from the open reader, so this must follow ExecuteReader.
			InitHashtables();

			m_iPage = 0;
			m_bBeforeFirstRecord = true;
			m_bFirstRecord = true;
			m_bLastRecord = false;
			m_bPageBreakAfter = false;
			m_eState = eState.eNone;
			m_eContinueState = eState.eNone;
			m_bFinishedReport = false;
			m_bNewRecord = false;
			m_bPrintPageHeader = false;
			m_iSectionPairMax = -1;
			m_iSectionPair = -1;
			m_iNextSectionPairMax = -1;
			m_iNextSectionPair = -1;
		}

		protected override void OnPrintPage( PrintPageEventArgs e )
		{
			base.OnPrintPage( e );

			m_iPage++;
			m_e = e;

			m_y = e.MarginBounds.Top;
			m_yMax = e.MarginBounds.Bottom;

			// Room for the page footer is reserved except on page 1 when the footer is marked not
			// to print there. Example: margin bounds 100 to 1000 and a footer of height 50 give
			// m_yMax 950.
			if( m_iPage != 1 || !m_report.spPage.sectionFooter.bDontPrintFirstRecord )
			{
				m_yMax -= m_report.spPage.sectionFooter.iHeight;
			}

			m_bTopOfPage = true;
			m_bFinishedPage = false;

			if( m_bBeforeFirstRecord )
			{
				NextRecord();
				// Every group is treated as starting with the first record, so all group headers
				// print before it.
				m_iNextSectionPairMax = m_iNextSectionPair = m_report.alSectionPairs.Count-1;
				// Shift copies the first record into m_htCurrent; later PrintRecord reads the next
				// row before shifting, so the reader always stays one record ahead of what is
				// printed. With no rows there is no record to copy.
				if( !m_bLastRecord ) Shift();
				m_iSectionPair = m_iNextSectionPair;
				m_iSectionPairMax = m_iNextSectionPairMax;
			}

			if( m_iPage == 1 )
			{
				m_eState = eState.eReportHeader;
				PrintSection( m_report.spReport.sectionHeader, true );

				// A page break after the report header ends page 1 with only that header; this
				// return skips the page footer.
				if( m_report.spReport.sectionHeader.bPageBreakAfter )
				{
					e.HasMorePages = true;
					return;
				}
			}

			// The first section that passes PrintSection's checks on this page draws the page
			// header before itself.
			m_bPrintPageHeader = true;

			// When the report footer was pushed to this page, no records remain and it is drawn at
			// once.
			if( m_eContinueState != eState.eReportFooter )
			{
				m_eState = m_eContinueState;

				while( !m_bFinishedPage && !m_bFinishedReport )
				{
					// Each call prints one record's headers, detail and footers, or stops where
					// the page fills.
					PrintRecord();
				}

				m_eContinueState = m_eState;
			}

			// If the report footer does not fit, eReportFooter is kept so the next page prints
			// only that footer.
			if( m_bFinishedReport && m_report.spReport.sectionFooter.iHeight > 0 )
			{
				m_eState = eState.eReportFooter;

				PrintSection( m_report.spReport.sectionFooter, true );

				if( m_bFinishedPage )
				{
					m_eContinueState = eState.eReportFooter;
				}
				else
				{
					m_eContinueState = eState.eNone;
				}
			}

			// The page footer goes into the reserved area however far the content reached, and may
			// use the space down to the bottom margin.
			m_y = m_yMax;
			m_yMax = e.MarginBounds.Bottom;
			m_eState = eState.ePageFooter;
			PrintSection( m_report.spPage.sectionFooter, true );

			// More pages follow while records remain or the report footer is still pending.
			e.HasMorePages = !m_bFinishedReport || m_eContinueState == eState.eReportFooter;

			m_e = null;
		}


		protected override void OnEndPrint( PrintEventArgs e )
		{
			base.OnEndPrint( e );

			// The count is known only after the last page, so it is recorded here.
			m_iMaxPage = m_iPage;
			m_bMaxPageSet = true;

			m_reader.Close(); m_reader = null;

			m_connection.Close(); m_connection.Dispose(); m_connection = null;
		}

		private void InitHashtables()
		{
			m_htCurrent = new Hashtable();

			for( int i = 0; i < m_reader.FieldCount; i++ )
			{
				string field = m_reader.GetName( i );
				// Each column starts as null, which bHasChanged counts as a change and Evaluate
				// shows as "?".
				m_htCurrent.Add( field, null );
			}

			m_htLastPrinted = m_htCurrent.Clone() as Hashtable;
		}

		private void PrintRecord()
		{
			// A state other than eNone means a record was cut off by a page break; it resumes
			// without reading another row.
			bool bPrintCurrent = ( m_eState != eState.eNone );

			if( !m_bLastRecord && !bPrintCurrent )
			{
				// The reader moves to the row after the held one, so SetNextSectionPair can
				// compare the two and choose the footers that close after this record.
				NextRecord();
				SetNextSectionPair();

				m_eState = eState.eHeaders;
			}
			if( m_eState == eState.eHeaders )
			{
                PrintHeaders();
			}
			if( m_bFinishedPage )
			{
				return;
			}
			if( m_eState == eState.eDetails )
			{
				PrintDetails();
			}
			if( m_bFinishedPage )
			{
				return;
			}
			if( m_eState == eState.eFooters )
			{
				PrintFooters();
			}


			if( m_bFinishedPage ) return;
			// Shift only once the footers are done, so a cut-off record keeps its values for the
			// next page.
			if( !m_bLastRecord ) Shift();


			// The groups whose footers just closed are the ones whose headers open for the newly
			// held record.
			m_iSectionPair = m_iNextSectionPair;
			m_iSectionPairMax = m_iNextSectionPairMax;

			// Once the reader is exhausted, the record just printed was the last one.
			if( m_bLastRecord )
			{
				m_bFinishedReport = true;
			}
		}

		private void PrintHeaders()
		{
			if( m_iSectionPairMax >= 0 )
			{
				if( m_iSectionPair > m_iSectionPairMax )
				{
					m_iSectionPair = m_iSectionPairMax;
				}

				// Headers print from the highest changed index down to 0. On a page break the
				// index stays at the header that did not fit, so the next page resumes there.
				for( ; m_iSectionPair >= 0; m_iSectionPair-- )
				{
					CSectionPair pair = m_report.alSectionPairs[m_iSectionPair] as CSectionPair;
					PrintSection( pair.sectionHeader, true );
					if( m_bFinishedPage ) return;
				}
				m_iSectionPair = 0;
			}

			m_eState = eState.eDetails;
		}

		private void PrintDetails()
		{
			// If the detail does not fit, the state stays eDetails and it is retried on the next
			// page.
			PrintSection( m_report.sectionDetail, true ); if( m_bFinishedPage ) return;
			m_eState = eState.eFooters;
		}

		private void PrintFooters()
		{
			if( m_iNextSectionPairMax >= 0 )
			{
				if( m_iNextSectionPair < 0 )
				{
					m_iNextSectionPair = 0;
				}

				// Footers print from index 0 up to the highest changed index, the reverse of the
				// header order.
				for( ; m_iNextSectionPair <= m_iNextSectionPairMax; m_iNextSectionPair++ )
				{
					CSectionPair pair = m_report.alSectionPairs[m_iNextSectionPair] as CSectionPair;
					PrintSection( pair.sectionFooter, true );
					if( m_bFinishedPage ) return;
				}
				m_iNextSectionPair = m_iNextSectionPairMax;
			}

			m_eState = eState.eNone;
		}

		private void NextRecord()
		{
			if( m_bBeforeFirstRecord )
			{
				m_bBeforeFirstRecord = false;
			}
			else if( m_bFirstRecord )
			{
				m_bFirstRecord = false;
			}

			// m_bLastRecord means the reader has no further row; the record held in m_htCurrent
			// may still be unprinted.
			if( !m_reader.Read() )
			{
				m_bLastRecord = true;
			}
		}

		private void SetNextSectionPair()
		{
			// End of data closes every group.
			if( m_bLastRecord )
			{
				m_iNextSectionPair = 0;
				m_iNextSectionPairMax = m_report.alSectionPairs.Count - 1;
			}
			else
			{
				int iNextSectionPairMax;
				// The highest index whose alias value differs decides, and every lower index
				// closes and reopens with it. Example: with three pairs, a change at index 1 only
				// gives footers 0 and 1 after this record and headers 1 and 0 before the next.
				for( iNextSectionPairMax = m_report.alSectionPairs.Count-1; iNextSectionPairMax >= 0; iNextSectionPairMax-- )
				{
					CSectionPair pair = m_report.alSectionPairs[iNextSectionPairMax] as CSectionPair;
					if( bHasChanged( pair.sAlias ) )
					{
						m_iNextSectionPair = -1;
						m_iNextSectionPairMax = iNextSectionPairMax;
						return;
					}
				}
				// No group changed, so no footers or headers surround this record boundary.
				m_iNextSectionPairMax = m_iNextSectionPair = -1;
			}
		}

		private bool bHasChanged( string sAlias )
		{
			object o1 = m_htCurrent[ sAlias ];
			// A null held value, as before the first Shift, counts as a change.
			if( o1 == null ) return true;

			object o2 = m_reader[ sAlias ];
			if( o2 == null ) return true;

			// Differing runtime types, such as DBNull against an int, count as a change; matching
			// listed types compare with ==, and any other type always counts as changed.
			if( o1.GetType() != o2.GetType() ) return true;

			if( o1 is bool ) { return !( ( bool )o1 == ( bool )o2 ); }

			if( o1 is byte ) { return !( ( byte )o1 == ( byte )o2 ); }

			if( o1 is char ) { return !( ( char )o1 == ( char )o2 ); }

			if( o1 is DateTime ) { return !( ( DateTime )o1 == ( DateTime )o2 ); }

			if( o1 is DBNull ) { return !( ( DBNull )o1 == ( DBNull )o2 ); }

			if( o1 is decimal ) { return !( ( decimal )o1 == ( decimal )o2 ); }

			if( o1 is double ) { return !( ( double )o1 == ( double )o2 ); }

			if( o1 is Guid ) { return !( ( Guid )o1 == ( Guid )o2 ); }

			if( o1 is short ) { return !( ( short )o1 == ( short )o2 ); }

			if( o1 is int ) { return !( ( int )o1 == ( int )o2 ); }

			if( o1 is long ) { return !( ( long )o1 == ( long )o2 ); }

			if( o1 is IntPtr ) { return !( ( IntPtr )o1 == ( IntPtr )o2 ); }

			if( o1 is sbyte ) { return !( ( sbyte )o1 == ( sbyte )o2 ); }

			if( o1 is float ) { return !( ( float )o1 == ( float )o2 ); }

			if( o1 is string ) { return !( ( string )o1 == ( string )o2 ); }

			if( o1 is TimeSpan ) { return !( ( TimeSpan )o1 == ( TimeSpan )o2 ); }

			if( o1 is ushort ) { return !( ( ushort )o1 == ( ushort )o2 ); }

			if( o1 is uint ) { return !( ( uint )o1 == ( uint )o2 ); }

			if( o1 is ulong ) { return !( ( ulong )o1 == ( ulong )o2 ); }

			if( o1 is UIntPtr ) { return !( ( UIntPtr )o1 == ( UIntPtr )o2 ); }

			return true;
		}

		private void Shift()
		{
			for( int i = 0; i < m_reader.FieldCount; i++ )
			{
				string field = m_reader.GetName( i );
				object o = m_reader.GetValue( i );
				m_htCurrent[ field ] = o;
			}
			// The next section drawn, other than the page footer, snapshots these values into
			// m_htLastPrinted.
			m_bNewRecord = true;
		}

		private bool PrintSection( CSection section, bool bPrint )
		{
			// A section that does not fit ends the page without drawing; the caller's state is
			// left unchanged so the same section is retried on the next page. At the top of a page
			// it is drawn anyway, as no later page has more room for it.
			if( m_y + section.iHeight > m_yMax && !m_bTopOfPage )
			{
				m_bFinishedPage = true;
				return( false );
			}
			// A break-before section ends the page unless it is already at the top of one.
			if( section.bPageBreakBefore && !m_bTopOfPage )
			{
				m_bFinishedPage = true;
				return( false );
			}
			// A pending break from an earlier section ends the page before the next body section;
			// page header and footer ignore it so they still print on the current page.
			if( m_bPageBreakAfter && m_eState != eState.ePageFooter && m_eState != eState.ePageHeader )
			{
				m_bPageBreakAfter = false;
				if( !m_bTopOfPage )
				{
					m_bFinishedPage = true;
					return(false);
				}
			}
			// This is set before the skip checks below, so a section that is skipped still asks
			// for the break.
			if( section.bPageBreakAfter )
			{
				m_bPageBreakAfter = true;
			}
			// These skip a section without moving m_y: the page header and footer on page 1, a
			// group header other than the highest changed one, the detail when any group opens or
			// closes at this record, and a group footer other than the highest closing one.
			if( m_eState == eState.ePageHeader && section.bDontPrintFirstRecord && m_iPage == 1 ) return( false );
			if( m_eState == eState.ePageFooter && section.bDontPrintFirstRecord && m_iPage == 1 ) return( false );
			if( m_eState == eState.eHeaders    && section.bDontPrintFirstRecord && m_iSectionPair < m_iSectionPairMax ) return( false );
			if( m_eState == eState.eDetails )
			{
				if( section.bDontPrintFirstRecord && m_iSectionPairMax >= 0 ) return( false );
				if( section.bDontPrintLastRecord  && m_iNextSectionPairMax >= 0 ) return( false );
			}
			if( m_eState == eState.eFooters    && section.bDontPrintLastRecord && m_iNextSectionPair < m_iNextSectionPairMax ) return( false );
			// A zero-height section draws nothing and leaves m_bTopOfPage set.
			if( section.iHeight == 0 ) return( false );

			// With bPrint false the checks run, and may still end the page, but nothing is drawn.
			if( !bPrint ) return( true );

			eState holdState;
			if( m_bPrintPageHeader )
			{
				m_bPrintPageHeader = false;

				// The page header is drawn in state ePageHeader, so the pending-break check does
				// not refuse it and it does not clear m_bTopOfPage.
				holdState = m_eState;
				m_eState = eState.ePageHeader;
				PrintSection( m_report.spPage.sectionHeader, true );
				m_eState = holdState;
			}

			// The snapshot is taken at a record's first drawn section, so the page footer shows
			// the last record drawn on this page, not the held one awaiting the next page.
			if( m_bNewRecord && m_eState != eState.ePageFooter )
			{
				m_bNewRecord = false;
				m_htLastPrinted = m_htCurrent.Clone() as Hashtable;
			}
			Hashtable htData = m_htCurrent;
			if( m_eState == eState.ePageFooter )
			{
				htData = m_htLastPrinted;
			}

			Rectangle rect = new Rectangle( m_e.MarginBounds.Left, m_y, m_e.MarginBounds.Width, section.iHeight );
			using( Brush brush = new SolidBrush( section.backColor ) )
			{
				m_e.Graphics.FillRectangle( brush, rect );
			}

			ArrayList al = section.alControls;
			CControlBase c;
			// Controls are drawn from last to first; any whose top lies below the section's height
			// is skipped.
			for( int i = al.Count-1; i >= 0; i-- )
			{
				c = al[ i ] as CControlBase;
				if( c.ptLocation.Y <= section.iHeight )
				{
					if( c is CLine ) PrintLine( section, c as CLine );
					else if( c is CLabel ) PrintLabel( section, c as CLabel );
					else if( c is CData ) PrintData( section, c as CData, htData );
				}
			}

			m_y += section.iHeight;

			if( m_eState != eState.ePageHeader && section.iHeight > 0 ) m_bTopOfPage = false;

			return( true );
		}

		private void PrintLine( CSection section, CLine l )
		{
			using( Pen pen = new Pen( l.foreColour, l.iWidth ) )
			{
				// Control coordinates are relative to the left margin and the top of the section.
				int x1 = m_e.MarginBounds.Left + l.ptStart.X;
				int y1 = m_y + l.ptStart.Y;
				int x2 = m_e.MarginBounds.Left + l.ptEnd.X;
				int y2 = m_y + l.ptEnd.Y;
				m_e.Graphics.DrawLine( pen, x1, y1, x2, y2 );
			}
		}

		private void PrintLabel( CSection section, CLabel l )
		{
			int x, y, width, height;

			// Position and size are clipped to the right margin, the section's bottom and the
			// bottom margin. Example: right margin 800, x 750 and width 100 give width 50.
			x = m_e.MarginBounds.Left + l.ptLocation.X;
			if( x > m_e.MarginBounds.Right ) x = m_e.MarginBounds.Right;

			y = m_y + l.ptLocation.Y;
			if( y > m_y + section.iHeight ) y = m_y + section.iHeight;
			if( y > m_e.MarginBounds.Bottom ) y = m_e.MarginBounds.Bottom;

			width = l.size.Width;
			if( x + width > m_e.MarginBounds.Right ) width = m_e.MarginBounds.Right - x;
			height = l.size.Height;
			if( y + height > m_y + section.iHeight ) height = m_y + section.iHeight - y;
			if( y + height > m_e.MarginBounds.Bottom ) height = m_e.MarginBounds.Bottom - y;

			Rectangle rect = new Rectangle( x, y, width, height );

			using( Brush backBrush = new SolidBrush( l.backColour ) )
			{
				m_e.Graphics.FillRectangle( backBrush, rect );
			}
			using( StringFormat format = new StringFormat() )
			{
				// LineLimit lays out only whole lines, and trimmed text ends in an ellipsis.
				format.FormatFlags = StringFormatFlags.LineLimit;
				if( l.bRightToLeft ) format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
				if( l.bVerticalText ) format.FormatFlags |= StringFormatFlags.DirectionVertical;
				format.Trimming = StringTrimming.EllipsisCharacter;
				format.Alignment = l.horizontalAlignment;
				format.LineAlignment = l.verticalAlignment;
				using( Brush foreBrush = new SolidBrush( l.foreColour ) )
				{
					m_e.Graphics.DrawString( l.sText, l.font, foreBrush, rect, format );
				}
			}
		}

		private void PrintData( CSection section, CData d, Hashtable htData )
		{
			// Values come from the page footer snapshot or the held record, as PrintSection chose;
			// layout matches PrintLabel.
			string s = Evaluate( d, htData );

			int x, y, width, height;

			x = m_e.MarginBounds.Left + d.ptLocation.X;
			if( x > m_e.MarginBounds.Right ) x = m_e.MarginBounds.Right;

			y = m_y + d.ptLocation.Y;
			if( y > m_y + section.iHeight ) y = m_y + section.iHeight;
			if( y > m_e.MarginBounds.Bottom ) y = m_e.MarginBounds.Bottom;

			width = d.size.Width;
			if( x + width > m_e.MarginBounds.Right ) width = m_e.MarginBounds.Right - x;
			height = d.size.Height;
			if( y + height > m_y + section.iHeight ) height = m_y + section.iHeight - y;
			if( y + height > m_e.MarginBounds.Bottom ) height = m_e.MarginBounds.Bottom - y;

			Rectangle rect = new Rectangle( x, y, width, height );

			using( Brush backBrush = new SolidBrush( d.backColour ) )
			{
				m_e.Graphics.FillRectangle( backBrush, rect );
			}
			using( StringFormat format = new StringFormat() )
			{
				format.FormatFlags = StringFormatFlags.LineLimit;
				if( d.bRightToLeft ) format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
				if( d.bVerticalText ) format.FormatFlags |= StringFormatFlags.DirectionVertical;
				format.Trimming = StringTrimming.EllipsisCharacter;
				format.Alignment = d.horizontalAlignment;
				format.LineAlignment = d.verticalAlignment;
				using( Brush foreBrush = new SolidBrush( d.foreColour ) )
				{
					m_e.Graphics.DrawString( s, d.font, foreBrush, rect, format );
				}
			}
		}

		private string Evaluate( CData d, Hashtable htData )
		{
			object o = htData[ d.sAlias ];
			// A missing alias or a column still null before the first Shift shows "?".
			if( o == null ) return( "?" );

			string s = null;

			try
			{
				if( o is bool ) { s = o.ToString(); }

				// Numeric, date and Guid values use d.sFormat; the null provider means the current
				// culture.
				if( o is byte ) { s = ( ( byte )o ).ToString( d.sFormat, null ); }

				if( o is char ) { s = o.ToString(); }

				if( o is DateTime ) { s = ( ( DateTime )o ).ToString( d.sFormat, null ); }

				if( o is DBNull ) { s = o.ToString(); }

				if( o is decimal ) { s = ( ( decimal )o ).ToString( d.sFormat, null ); }

				if( o is double ) { s = ( ( double )o ).ToString( d.sFormat, null ); }

				if( o is Guid ) { s = ( ( Guid )o ).ToString( d.sFormat, null ); }

				if( o is short ) { s = ( ( short )o ).ToString( d.sFormat, null ); }

				if( o is int ) { s = ( ( int )o ).ToString( d.sFormat, null ); }

				if( o is long ) { s = ( ( long )o ).ToString( d.sFormat, null ); }

				if( o is IntPtr ) { s = o.ToString(); }

				if( o is sbyte ) { s = ( ( sbyte )o ).ToString( d.sFormat, null ); }

				if( o is float ) { s = ( ( float )o ).ToString( d.sFormat, null ); }

				if( o is string ) { s = ( string )o; }

				if( o is TimeSpan ) { s = o.ToString(); }

				if( o is ushort ) { s = ( ( ushort )o ).ToString( d.sFormat, null ); }

				if( o is uint ) { s = ( ( uint )o ).ToString( d.sFormat, null ); }

				if( o is ulong ) { s = ( ( ulong )o ).ToString( d.sFormat, null ); }

				if( o is UIntPtr ) { s = o.ToString(); }

				// Any type not listed falls back to ToString.
				if( s == null ) s = o.ToString();
			}
			catch( FormatException )
			{
				// An invalid d.sFormat for the value's type falls back to plain ToString.
				s = o.ToString();
			}

			return( s );
		}
	}
}
