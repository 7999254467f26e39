using System;
using System.Text.RegularExpressions;

namespace WS3LicenseSupport
{
	public enum ProductType
	{
		Unknown,
		Silver,
		Gold,
		Platinum,
	};

	public enum ActivateType
	{
		NotActivated,
		Online,
		Telephone,
	};

	//the activation date as it sits at byte 70 of License_Request
	public struct Activate_Date
	{
		public ushort Year;
		public byte Month;
		public byte Day;
	};

	public class LicenseCheckServerStatus
	{
		// ShowWarning reads server status 0 as "the server says activated".
		public const int Activate = 0;
	}

	//a serial number as its four groups, e.g. "ABCDE-12345-FGHIJ-67890"
	public struct WSSN
	{
		public string[] Groups;
	};

	public class clsSN
	{
		private static readonly Regex SerialShape = new Regex(@"\A[A-Z0-9]{5}(-[A-Z0-9]{5}){3}\z");

		/// <summary>
		/// Returns 0 when szSN has the shape of a serial number, four groups of five capital
		/// letters or digits joined by '-', and non-zero otherwise. Only the form is checked.
		/// </summary>
		public static int wssn_parse(string szSN, out WSSN wssn)
		{
			wssn = new WSSN();
			if(szSN == null || !SerialShape.IsMatch(szSN))
			{
				return 1;
			}
			wssn.Groups = szSN.Split('-');
			return 0;
		}
	}
}
