/*
 * Wraps text in square brackets only when it contains a space: "Order Details" becomes "[Order
 * Details]".
 */
using System;

namespace EasiReports
{
	internal class Helper
	{
		public static string brackets(string sText)
		{
			string sRet = "";
			bool bSpace = sText.IndexOf(' ') >= 0;
			if (bSpace) sRet += '[';
			sRet += sText;
			if (bSpace) sRet += ']';

			return sRet;

		}
	}
}
