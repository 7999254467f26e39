/*
 * Wraps a native licensing library and an "Activate" subkey under HKEY_LOCAL_MACHINE to create,
 * check and record product activation. License_Request unpacks a fixed 79-byte machine-data record
 * that the native parse and check calls write into a caller buffer, and can pack it back into
 * bytes. License exposes those native calls and adds static registry helpers. GetActivateType
 * decides telephone, online or no activation from the stored values, and GetCurrentProductSN uses
 * that result to choose where the serial comes from. Most helpers catch exceptions and return
 * false, "" or a default; TelephoneActivate does not.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using Microsoft.Win32;



namespace WS3LicenseSupport
{
	//Here down is the copy of WS3 original license definition
	[StructLayout(LayoutKind.Sequential, Pack=1)]
	public struct License_Request
	{
		/// <summary>
		/// Sized 24 by the constructor, but only the first 23 bytes are ever filled from input, so
		/// bSN[23] stays zero.
		/// </summary>
		private byte[] bSN;
		public byte[] MAC;
		public byte[] HD_Serial;
		public byte[] HD_Type;
		public byte[] MachineRandom;
		/// <summary>
		/// Year is stored as two bytes at offsets 70-71 through BitConverter, so its byte order is
		/// the machine's; Month and Day are single bytes at 72 and 73.
		/// </summary>
		public Activate_Date ActivateDate;
		public byte LicensePermitMonth;
		/// <summary>
		/// Held and repacked at offsets 75-78; nothing in this struct computes or checks it.
		/// </summary>
		public uint dwSum;			   //the check sum for the above elements
		/// <summary>
		/// True only after the constructor copied a buffer of at least 79 bytes; ConvertToBytes
		/// returns null while it is false.
		/// </summary>
		public bool bInit;
		
		public string SN
		{
			get
			{
				if(bSN != null)
				{	
					// Reads exactly 23 bytes, matching what the constructor copies, and throws if
					// bSN is shorter.
					return Encoding.ASCII.GetString(bSN, 0, 23);
				}
				else return null;
			}
		}

		/// <summary>
		/// Record layout: serial 0-22, byte 23 ignored, MAC 24-29, disk serial 30-45, disk type
		/// 46-61, random 62-69, year 70-71, month 72, day 73, permitted months 74, sum 75-78, which
		/// is 79 bytes in all. Larger buffers are accepted and their extra bytes are ignored.
		/// </summary>
		public License_Request(byte[] bMachineData)
		{
			//Important
			//MUST CORRESPOND EXACTLY TO THE C++ MachineDataStruct structure definition
			//or there will be undetermined buffer overwritten happens
			//including buffer declared in C++ that exceeds data length
			//such as char szRes[2000]
			//while the byte[] buff is 79.
			bSN = new byte[24];
			MAC = new byte[6]; 
			HD_Serial = new byte[16];
			HD_Type = new byte[16];
			MachineRandom = new byte[8];
			LicensePermitMonth = 0;
			dwSum = 0;
			ActivateDate.Year = 0;
			ActivateDate.Month = 0;
			ActivateDate.Day = 0;
			bInit = false;

			//data in that byte[] must be copied to byte[16]'s
			if(bMachineData == null) return;
			// A null or short buffer, such as 78 bytes, leaves every array zeroed and bInit false
			// instead of throwing.
			if(bMachineData.Length < 79) return;
			// Copies only 23 bytes, so source byte 23 is skipped.
			Array.Copy(bMachineData, bSN, 23);
			Array.Copy(bMachineData, 24, MAC, 0, 6);
			Array.Copy(bMachineData, 30, HD_Serial, 0, 16);
			Array.Copy(bMachineData, 46, HD_Type, 0, 16);
			Array.Copy(bMachineData, 62, MachineRandom, 0, 8);
			ActivateDate.Year = BitConverter.ToUInt16(bMachineData, 70);
			ActivateDate.Month = bMachineData[72];
			ActivateDate.Day =  bMachineData[73];
			LicensePermitMonth = bMachineData[74];
			dwSum = BitConverter.ToUInt32(bMachineData, 75);
			bInit = true;
		}

		//!!! DO NOT rewrite this code to 
		//(byte[])(this.GetType())	WRONG !! 
		//because in that case bSN will not be converted correctly
		public void ConvertToBytes(out byte[] bData)
		{
			// Writes the same offsets the constructor reads; byte 23 of the output comes from
			// bSN[23], which is zero after construction.
			if(bInit)
			{
				bData = new byte[79];
				Array.Copy(bSN, bData, 24);
				Array.Copy(MAC, 0, bData, 24, 6);
				Array.Copy(HD_Serial, 0, bData, 30, 16);
				Array.Copy(HD_Type, 0, bData, 46, 16);
				Array.Copy(MachineRandom, 0, bData, 62, 8);
				Array.Copy(BitConverter.GetBytes(ActivateDate.Year), 0, bData, 70, 2);
				bData[72] = ActivateDate.Month;
				bData[73] = ActivateDate.Day;
				bData[74] = LicensePermitMonth;
				Array.Copy(BitConverter.GetBytes(dwSum), 0, bData, 75, 4);
			}
			else
				bData = null;
		}
	};

	/// <summary>
	/// Native entry points that turn a serial, or the telephone path, into a request code string,
	/// and parse such a string back into a machine-data byte buffer. The caller sizes the output
	/// StringBuilder or array.
	/// </summary>
	public class LicenseCode
	{
		[DllImport("LicCode.dll")]
		public static extern int GenLicenseRequestCode(string szSn, System.Text.StringBuilder szLicenseRequestCode);
		
		[DllImport("LicCode.dll")]
		public static extern int GenLicenseRequestCode_Telephone(System.Text.StringBuilder szLicenseRequestCode);

		[DllImport("LicCode.dll")]
		public static extern int ParseLicenseRequestCode(string szLicenseRequestCode, [Out] Byte[] bDataStruct);
	}
	
	public class License
	{
		#region Register_unmanaged 

		[DllImport("LicCode.dll")]
		static extern int CheckLicense([Out] Byte[] bDataStruct, string szActivResponse);
		
		[DllImport("LicCode.dll")]
		static extern int CheckLicenseEx([In]Byte[] bDataStructReq, [Out] Byte[] bDataStruct, string szActivResponse);
		
		[DllImport("LicCode.dll")]
		static extern int CheckLicense_Telephone(string szSn, string szSnInstall, string szReq, uint MustZero, string szTelephoneResponse);
		
		[DllImport("LicCode.dll")]
		public static extern int CheckLocalMachineLicense(out uint LicenseStatus, out ushort Components, out ushort DaysLeft);
		
		[DllImport("LicCode.dll")]
		public static extern int ReadLocalMachineLicense(out uint LicenseStatus, out ushort Components, out ushort DaysLeft);

		[DllImport("LicCode.dll")]
		public static extern int SetRegistryStartDate();

		[DllImport("LicCode.dll")]
		public static extern int StartLicenseControl();

        [DllImport("LicCode.dll")]
        public static extern int GetProductType();

        [DllImport("LicCode.dll")]
        public static extern int GetALLValidMACAddr(System.Text.StringBuilder  strAllMacAddr, out int nMacNum);
        /// <summary>
        /// Expects the native call to return the addresses as one string of 12-character pieces
        /// plus a count. For example, a count of 2 with a 24-character string gives two entries.
        /// Any exception, including a count larger than the string allows, yields false with a null
        /// array. The native return code is not checked.
        /// </summary>
        public static bool GetAllMac(out string[] MacAddrs)
        {
            try
            {
                System.Text.StringBuilder tempSB = new System.Text.StringBuilder(400);
                int nMacCount = 30;
                GetALLValidMACAddr(tempSB, out nMacCount);
                String strAllMacAddr = tempSB.ToString();
                String [] Macs = new String[nMacCount];
                for (int i = 0; i < nMacCount; i++)
                {
                    Macs[i] = strAllMacAddr.Substring(i * 12, 12);
                }
                MacAddrs = Macs;
            }
            catch (Exception )
            {
                MacAddrs = null;
                return false;
            }
            return true;
        }

		#endregion

		public License()
		{
		}

		public int StartLicense()
		{
			return StartLicenseControl();
		}
		
		public int UpdateStartDate()
		{
			return SetRegistryStartDate();
		}
		
		public int CreateLicenseCode(string szSN, System.Text.StringBuilder szLicenseCode)
		{
			return LicenseCode.GenLicenseRequestCode(szSN, szLicenseCode);
		}

		/// <summary>
		/// The struct is built from the 150-byte buffer whatever the native result, so callers must
		/// check the return value before trusting Machine_Data. Only the first 79 bytes are read.
		/// </summary>
		public static int ReadLicenseCode(string szLicenseCode, out License_Request Machine_Data)
		{
			int nReturnValue;
			Byte[] bDataStruct = new Byte[150];
			
			nReturnValue = LicenseCode.ParseLicenseRequestCode(szLicenseCode, bDataStruct);
			Machine_Data = new License_Request(bDataStruct);
			
			return nReturnValue;
		}


		/// <summary>
		/// Same pattern as ReadLicenseCode with a 100-byte buffer: Machine_Data is filled even when
		/// the native check fails.
		/// </summary>
		public int Check(out License_Request Machine_Data, string szActivResponse)
		{
			int nReturnValue;
			Byte[] bDataStruct = new Byte[100];
			
			nReturnValue = License.CheckLicense(bDataStruct, szActivResponse);

			Machine_Data = new License_Request(bDataStruct);
			return nReturnValue;
		}

		public static int TelephoneCheck(string szSn, string szSnInstall, string szReq, string szTelephoneResponse)
		{
			// Passes 0 for the MustZero argument.
			int nReturnValue = License.CheckLicense_Telephone(szSn, szSnInstall, szReq, 0, szTelephoneResponse);
		
			return nReturnValue;
		}

		/// <summary>
		/// True only when AcceptAD exists and holds a nonzero int. A missing key or value makes the
		/// open or the unboxing cast throw, which gives false.
		/// </summary>
		public static bool GetAcceptAdSetting()
		{
			bool ret = false;
			int accept = 0;
			try
			{
				RegistryKey RkLM = Registry.LocalMachine;
				RegistryKey RkActivite = RkLM.OpenSubKey("software\\cymelor\\torvotia\\Activate", true);
				
				accept = (int)RkActivite.GetValue("AcceptAD");

				RkActivite.Close();
			}
			catch (Exception)
			{
				return false;
			}

			if(accept != 0)
			{
				ret = true;
			}

			return ret;
		}

		/// <summary>
		/// Writes 1; any failure, such as a missing key, is silently ignored.
		/// </summary>
		public static void SetAcceptAdSetting()
		{
			try
			{
				RegistryKey RkLM = Registry.LocalMachine;
				RegistryKey RkActivite = RkLM.OpenSubKey("software\\cymelor\\torvotia\\Activate", true);
				RkActivite.SetValue("AcceptAD", 1);
				RkActivite.Close();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Precedence: a nonzero ActivateType value means Telephone; otherwise a non-empty
		/// "response" means Online; otherwise NotActivated. If the ActivateType value is missing,
		/// the cast throws, so the result is NotActivated even when a response is stored.
		/// </summary>
		public static ActivateType GetActivateType()
		{
			int nTelephone = 0;
			string szResponse = "";
			ActivateType ret = ActivateType.NotActivated;

			try
			{
				RegistryKey RkLM = Registry.LocalMachine;
				RegistryKey RkRoot = RkLM.OpenSubKey("software\\cymelor\\torvotia", true);
				RegistryKey RkActivite;
				
				// Ensures the Activate subkey exists before opening it; if the root key is absent,
				// RkRoot is null and the catch returns NotActivated.
				RkRoot.CreateSubKey("Activate");
				RkActivite = RkRoot.OpenSubKey("Activate", true);

				nTelephone = (int)RkActivite.GetValue("ActivateType");
				
				if(nTelephone != 0)
				{
					ret = ActivateType.Telephone;
				}
				else
				{
					szResponse = (string)RkActivite.GetValue("response");
					if(szResponse != null && szResponse.Length != 0)
					{
						ret  = ActivateType.Online;
					}
				}
				RkActivite.Close();
				RkRoot.Close();
			}
			catch (Exception)
			{
			}
			
			return ret;
		}

		/// <summary>
		/// Returns 1 when the serial does not parse, 2 when the telephone check fails, and 0 after
		/// recording the activation. Setting ActivateType to 1 is what makes GetActivateType report
		/// Telephone afterwards. There is no try block, so registry failures propagate to the
		/// caller.
		/// </summary>
		public static int TelephoneActivate(string SN, string SNInstall, string szRequest, string szAnswer)
		{
			int nReturn = 0;
			WSSN wssn;

			nReturn = clsSN.wssn_parse(SN, out wssn);
			if(nReturn != 0)
			{
				return 1;			 // sn error.
			}

			License license = new License();

			if(TelephoneCheck(SN, SNInstall, szRequest, szAnswer) != 0)
			{
				return 2;			 // license error.
			}
			
			
			RegistryKey RkLM = Registry.LocalMachine;
			RegistryKey RkRoot = RkLM.OpenSubKey("software\\cymelor\\torvotia", true);
			RegistryKey RkActivite;
			
			RkRoot.CreateSubKey("Activate");

			RkActivite = RkRoot.OpenSubKey("Activate", true);

			RkActivite.SetValue("ActivateType", 1, RegistryValueKind.DWord);
			RkActivite.SetValue("TSN", SN,  RegistryValueKind.String);
			RkActivite.SetValue("Tliccode", szRequest, RegistryValueKind.String);

			RkActivite.SetValue("Tresponse", szAnswer, RegistryValueKind.String);
			// Runs only after the registry values are written; the results of both native calls
			// are ignored.
			license.UpdateStartDate();
			license.StartLicense();
			
			RkActivite.Close();
			RkRoot.Close();

			return 0;
		}

		public static  bool CheckIfAlreadyActivated()
		{
			uint LicenseStatus;
			ushort Components;
			ushort DaysLeft = 0;

			// Counts as activated only when the native read succeeds (0) and reports status 1.
			int nReturn = ReadLocalMachineLicense(out LicenseStatus, out Components, out DaysLeft);
			//verify if license valid
			if(nReturn == 0 && LicenseStatus == 1)
			{
				return true;
			}
			return false;
		}

		public static ProductType GetProductLevel()
		{
			ProductType ret;
			int productType = GetProductType();
			// Native codes 1, 2 and 3 map to Silver, Gold and Platinum; any other value maps to
			// Unknown.
			switch(productType)
			{
				case 1:
					ret = ProductType.Silver;
					break;
				case 2:
					ret = ProductType.Gold;
					break;
				case 3:
					ret = ProductType.Platinum;
					break;
				default:
					ret = ProductType.Unknown;
					break;
			}
			return ret;
		}

		/// <summary>
		/// Reads the stored SN, TSN, liccode and response first, then picks by activation type:
		/// telephone uses TSN, online re-derives the serial from the verified license record, and
		/// anything else uses SN. Every failure returns "".
		/// </summary>
		public static string GetCurrentProductSN()
		{
			string szSN = "";

			string szInstallNO = "";
			string szSNInstall = "";
			string szLicenseCode = "";
			string szResponse = "";

			RegistryKey RkLM = null;
			RegistryKey RkRoot = null;
			RegistryKey RkActivite = null;
			
			try
			{
				RkLM = Registry.LocalMachine;
				RkRoot = RkLM.OpenSubKey("software\\cymelor\\torvotia", true);
				RkRoot.CreateSubKey("Activate");

				RkActivite = RkRoot.OpenSubKey("Activate", false);

				// The defaults of "" keep these strings non-null when a value is missing.
				szInstallNO = (string)RkActivite.GetValue("SN", "");
				szSNInstall = (string)RkActivite.GetValue("TSN", "");
				szLicenseCode = (string)RkActivite.GetValue("liccode", "");
				szResponse = (string)RkActivite.GetValue("response", "");

				RkActivite.Close();
				RkRoot.Close();
				
			}
			catch (Exception)
			{
				return "";
			}

			ActivateType actType;
			actType = License.GetActivateType();
			License_Request Request;

			//Telephone Activate
			if(actType == ActivateType.Telephone)
			{
				szSN = szSNInstall;
			}
			else if(actType == ActivateType.Online)
			{
                Byte[] bDataStruct;
                Byte[] bDataStructLic;
                try
                {
                    bDataStruct = new Byte[256];
                    bDataStructLic = new Byte[256];

                    // The parsed request buffer is passed to CheckLicenseEx, which writes the
                    // license record into the second buffer; only a zero result from both calls
                    // reaches the struct constructor.
                    int nReturnValue = LicenseCode.ParseLicenseRequestCode(szLicenseCode, bDataStruct);
                    if (nReturnValue != 0) return "";
                    if (License.CheckLicenseEx(bDataStruct, bDataStructLic, szResponse) == 0)
                    {
                        Request = new License_Request(bDataStructLic);
                    }
                    else
                    {
                        return "";
                    }
                }
                catch
                {
                    return "";
                }
				// Request is assigned here because every other path in the online branch returns.
				szSN = Request.SN;
			}
			else
			{
				szSN = szInstallNO;
			}
			
			return szSN;
		}


		public static bool GetServerCheckLicenseStatus(out int status)
		{
			// Stays -1 when the call returns false.
			status = -1;

			try
			{
				RegistryKey RkLM = Registry.LocalMachine;
				RegistryKey RkRoot = RkLM.OpenSubKey("software\\cymelor\\torvotia", true);
				RegistryKey RkActivite;
				RkRoot.CreateSubKey("Activate");
				
				RkActivite = RkRoot.OpenSubKey("Activate", false);
			
				// A missing ServerStatus value makes the cast throw, which returns false.
				status = (int)RkActivite.GetValue("ServerStatus");
				
				RkActivite.Close();
				RkRoot.Close();

			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		public static bool SetServerCheckLicenseStatus(int status)
		{
			try
			{
				RegistryKey RkLM = Registry.LocalMachine;
				RegistryKey RkRoot = RkLM.OpenSubKey("software\\cymelor\\torvotia", true);
				RegistryKey RkActivite;
				RkRoot.CreateSubKey("Activate");
				
				RkActivite = RkRoot.OpenSubKey("Activate", true);
			
				RkActivite.SetValue("ServerStatus", status);
				
				RkActivite.Close();
				RkRoot.Close();

			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Maps the native status to the codes below and returns true whenever the native call
		/// succeeds, even if a registry read later throws in the status 3 branch. Native status 1
		/// gives 0 and status 2 gives 4, both with days left. Status 3 gives 5 if an online or
		/// telephone response is stored, otherwise 4. Any other status leaves status at -1.
		/// </summary>
		public static bool GetLocalCheckLicenseStatus(out int status, out ushort nDaysLeft)
		{
			status = -1;
			nDaysLeft = 0;

			uint licStatus;
			ushort components;
			ushort daysLeft = 0;
			int nReturn;

			nReturn = License.ReadLocalMachineLicense(out licStatus, out components, out daysLeft);

			if(nReturn == 0)		//call success
			{
				if(licStatus == 1)		//get licened
				{
					status = 0;				//License OK
					nDaysLeft = daysLeft;
				}
				else if(licStatus == 2)				//trial out of date
				{
					status = 4;							//License out of date
					nDaysLeft = daysLeft;
				}
				else if(licStatus == 3)		//not licensed
				{
					string szResponse = "";
					string szTResponse = "";
				
					try
					{
						RegistryKey RkLM = Registry.LocalMachine;
						RegistryKey RkRoot = RkLM.OpenSubKey("software\\cymelor\\torvotia", true);
						RegistryKey RkActivite;
						RkRoot.CreateSubKey("Activate");

						RkActivite = RkRoot.OpenSubKey("Activate", false);

						szTResponse = (string)RkActivite.GetValue("Tresponse", "");
						szResponse = (string)RkActivite.GetValue("response", "");

						RkActivite.Close();
						RkRoot.Close();
					}
					catch (Exception)
					{
						// Returning false here also leaves status at -1.
						return false;			//read registry error, actually, this won't happen
					}

					//Telephone or online check
					if(szResponse.Length > 0 || szTResponse.Length > 0)
					{
						status = 5;		
					}
					else	//NO license
					{
						status = 4;		//License out of date.
					}
				}

				return true;
			}
			return false;		//call failed.
		}

		/// <summary>
		/// False only when DisableWarning reads as a nonzero int; a missing key or value throws,
		/// which is caught and falls through to true.
		/// </summary>
		public static bool IsWarningAllow()
		{
			try
			{
				int nDisableWarning = 0;

				RegistryKey RkLM = Registry.LocalMachine;
				RegistryKey RkRoot = RkLM.OpenSubKey("software\\cymelor\\torvotia", true);
				RegistryKey RkActivite;
				
				RkRoot.CreateSubKey("Activate");
				RkActivite = RkRoot.OpenSubKey("Activate", false);

				nDisableWarning = (int)RkActivite.GetValue("DisableWarning");
				
				RkActivite.Close();
				RkRoot.Close();

				if(nDisableWarning != 0)
				{
					return false;
				}
			}
			catch (Exception)
			{
			}
			return true;
		}

		public static void SetWarningAllow(bool bAllow)
		{
			try
			{
				RegistryKey RkLM = Registry.LocalMachine;
				RegistryKey RkRoot = RkLM.OpenSubKey("software\\cymelor\\torvotia", true);
				RegistryKey RkActivite;
				
				RkRoot.CreateSubKey("Activate");
				RkActivite = RkRoot.OpenSubKey("Activate", true);
				// Stores the inverse flag: allowing warnings writes 0 to DisableWarning.
				if(bAllow)
				{
					RkActivite.SetValue("DisableWarning", 0);
				}
				else
				{
					RkActivite.SetValue("DisableWarning", 1);
				}
				RkActivite.Close();
				RkRoot.Close();
			}
			catch (Exception)
			{
			}
		}

		public static bool SaveUserEmail(string strEmail)
		{
			try
			{
				RegistryKey RkLM = Registry.LocalMachine;
				RegistryKey RkRoot = RkLM.OpenSubKey("software\\cymelor\\torvotia", true);
				RegistryKey RkActivite;
				
				// The key returned by CreateSubKey is closed right away, and the subkey is then
				// reopened with write access.
				RkRoot.CreateSubKey("Activate").Close();
				RkActivite = RkRoot.OpenSubKey("Activate", true);

				RkActivite.SetValue("EmailAddress", strEmail, RegistryValueKind.String);
				RkActivite.Close();
				RkRoot.Close();
				return true;
			}
			catch (Exception)
			{
			}
			return false;
		}

		public static bool GetUserEmail(out string strEmail)
		{
			strEmail = "";
			try
			{
				RegistryKey RkLM = Registry.LocalMachine;
				RegistryKey RkRoot = RkLM.OpenSubKey("software\\cymelor\\torvotia", true);
				RegistryKey RkActivite;
				
				RkRoot.CreateSubKey("Activate");
				RkActivite = RkRoot.OpenSubKey("Activate", false);

				// When the value is missing this is null, so a false return can leave strEmail
				// null rather than "".
				strEmail = (string)RkActivite.GetValue("EmailAddress");
				RkActivite.Close();
				RkRoot.Close();
			}
			catch (Exception)
			{
				return false;
			}
			if(strEmail == null) return false;
			if(strEmail.Length == 0) return false;
			return true;
		}

        public static bool GetInstallSN(out string strSN)
        {
            strSN = "";
            try
            {
                RegistryKey RkLM = Registry.LocalMachine;
                RegistryKey RkRoot = RkLM.OpenSubKey("software\\cymelor\\torvotia", true);
                RegistryKey RkActivite;

                RkRoot.CreateSubKey("Activate");
                RkActivite = RkRoot.OpenSubKey("Activate", false);

                // As with the email, a missing SN value leaves strSN null on a false return; an
                // empty string also returns false.
                strSN = (string)RkActivite.GetValue("SN");
                RkActivite.Close();
                RkRoot.Close();
            }
            catch (Exception)
            {
                return false;
            }
            if (strSN == null) return false;
            if (strSN.Length == 0) return false;
            return true;
        }
	}
}
