using System;
using System.Text;
using Microsoft.Win32;
using WS3LicenseSupport;
using Activate.WS3SoftRegister;

namespace Activate
{
	/// <summary>
	/// Enrolment and online activation through the registration web service. A
	/// System.Net.WebException, when the service cannot be reached, goes to the caller.
	/// </summary>
	public static class WSWebService
	{
		/// <summary>
		/// Sends this machine's request code for the serial to the service. Returns 0 only when
		/// the service answers and the licence library accepts its response, which is then
		/// stored; otherwise non-zero with the service's message.
		/// </summary>
		public static int OnlineActivateMsg(string sn, string installSn, out string response, out string message)
		{
			StringBuilder requestCode = new StringBuilder(1024);
			response = "";
			if(LicenseCode.GenLicenseRequestCode(sn, requestCode) != 0)
			{
				message = Program.GetMsg("SN_INVALID");
				return 1;
			}
			int rc = new SoftRegister().OnlineActivate(sn, installSn, requestCode.ToString(), out response, out message);
			return SaveActivation(rc, requestCode.ToString(), response, ref message);
		}

		/// <summary>
		/// Activation from the serial saved in the settings ("-auto"): shows nothing, throws
		/// nothing.
		/// </summary>
		public static void AutoOnlineActivate(string sn)
		{
			try
			{
				string installSn, response, message;
				License.GetInstallSN(out installSn);
				OnlineActivateMsg(sn, installSn, out response, out message);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 0 enrolled (info is what OnlineActivateX needs), 1 already enrolled, 2 e-mail
		/// refused, -1 any other failure.
		/// </summary>
		public static int RegisterOnline(string email, string password, string sn, string lang, out string info)
		{
			int rc = new SoftRegister().RegisterUser(email, password, sn, lang, out info);
			if(rc < 0 || rc > 2)
			{
				return -1;
			}
			return rc;
		}

		/// <summary>
		/// Logs in an enrolled user: 0 and the same info as RegisterOnline gives on success.
		/// </summary>
		public static int LoginOnline(string email, string password, string sn, out string info)
		{
			return new SoftRegister().LoginUser(email, password, sn, out info);
		}

		/// <summary>
		/// Activates the serial with the info of an enrolment or a login; 0 on success.
		/// </summary>
		public static int OnlineActivateX(string info, string sn, out string msg)
		{
			StringBuilder requestCode = new StringBuilder(1024);
			string response;
			if(LicenseCode.GenLicenseRequestCode(sn, requestCode) != 0)
			{
				msg = Program.GetMsg("SN_INVALID");
				return 1;
			}
			int rc = new SoftRegister().ActivateUser(info, sn, requestCode.ToString(), out response, out msg);
			return SaveActivation(rc, requestCode.ToString(), response, ref msg);
		}

		/// <summary>
		/// After a service answer of 0, checks the response with the licence library and, only
		/// when it passes, stores what GetActivateType and GetCurrentProductSN read and starts
		/// the licence.
		/// </summary>
		private static int SaveActivation(int rc, string requestCode, string response, ref string message)
		{
			if(rc != 0)
			{
				return rc;
			}
			License license = new License();
			License_Request machineData;
			if(license.Check(out machineData, response) != 0)
			{
				message = Program.GetMsg("ERROR_ACTIVATE_FAIL");
				return 1;
			}
			RegistryKey RkRoot = Registry.LocalMachine.OpenSubKey("software\\cymelor\\torvotia", true);
			RegistryKey RkActivite = RkRoot.CreateSubKey("Activate");
			RkActivite.SetValue("liccode", requestCode, RegistryValueKind.String);
			RkActivite.SetValue("response", response, RegistryValueKind.String);
			RkActivite.SetValue("ActivateType", 0, RegistryValueKind.DWord);
			RkActivite.Close();
			RkRoot.Close();
			license.UpdateStartDate();
			license.StartLicense();
			return 0;
		}
	}
}
