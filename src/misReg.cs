/*
 * Keeps the application's settings in public fields, reads them from a per-user registry key and
 * writes them back. LoadRegistryInfo resets the fields with Clear, then reads each named value
 * with a default, or creates the key and writes the defaults when it is missing. SaveRegistryInfo
 * writes the fields to the same key, but only if that key already exists, so LoadRegistryInfo
 * should run first. Both methods open and close the key within each call and report errors in a
 * message box instead of throwing.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

/// <summary>
/// Summary description for misReg.
/// </summary>

namespace TCLOCKPC
{
	public class misReg
	{
		private string strProgName = "TCLOCKPC";
        /// <summary>
        /// Subkey under HKEY_CURRENT_USER that both methods use, so the settings are kept
        /// separately for each Windows user.
        /// </summary>
        private string strRegKey = @"Software\Alnevan Information Services Inc.\TCLOCKPC\configuration";
        
        private RegistryKey regKey;
        private RegistryKey regKeyUser;
        
        public bool bUseProxy;
        public string sProxyServerName; 
        public string sProxyServerUID;
        public string sProxyServerPWD;
        public string sCustNo;
        public string sPromptTypeA;
		public string sJobNo;
        public string sPromptTypeB;
        public string sDept;
        public string sPromptTypeC;
        public string sEmpId;
        public string sPromptTypeD;

        /// <summary>
        /// Sets every setting to false or an empty string, so a new load never keeps values from an
        /// earlier one.
        /// </summary>
        public void  Clear()
		{
            bUseProxy = false;
            sProxyServerName = "";
            sProxyServerUID = "";
            sProxyServerPWD = "";
            sCustNo = "";
            sPromptTypeA = "";
            sJobNo = "";
            sPromptTypeB = "";
            sDept = "";
            sPromptTypeC = "";
            sEmpId = "";
            sPromptTypeD = "";
		}

		public void  LoadRegistryInfo()
		{
			try
			{
                string tBool;
                Clear();

                regKeyUser = Registry.CurrentUser.OpenSubKey("Identities");
                // Opened read-only; a null result means the key does not exist yet, which sends
                // control to the create branch below.
                regKey = Registry.CurrentUser.OpenSubKey(strRegKey);
				if (regKey != null)
				{
                    // SetValue stores a bool as its text, "True" or "False", so this text
                    // comparison matches what this class writes; the cast needs string data, and a
                    // value of any other kind ends in the catch block.
                    tBool = (string) regKey.GetValue("UseProxyServer", "False"); // use proxy server
                    if (tBool == "True")
                    {
                        bUseProxy = true;
                    }
                    sProxyServerName = (string)regKey.GetValue("ProxyServerName", ""); 
                    sProxyServerUID = (string)regKey.GetValue("ProxyServerUID", "");
                    sProxyServerPWD = (string)regKey.GetValue("ProxyServerPWD", "");
                    // These defaults apply when the named value is missing. A new key is filled
                    // with the same defaults below.
                    sCustNo = (string)regKey.GetValue("DefCustNo", "0000000000");
                    sPromptTypeA = (string)regKey.GetValue("PromptTypeA", "Default");
                    sJobNo = (string)regKey.GetValue("DefJobNo", "");
                    sPromptTypeB = (string)regKey.GetValue("PromptTypeB", "Default");
                    sDept = (string)regKey.GetValue("DefDept", "UNKNOWN");
                    sPromptTypeC = (string)regKey.GetValue("PromptTypeC", "Default");
                    sEmpId = (string)regKey.GetValue("DefEmpId", "");
                    sPromptTypeD = (string)regKey.GetValue("PromptTypeD", "Prompt");
                    
                }
				else
				{
                    // create them
                    regKey = Registry.CurrentUser.CreateSubKey(strRegKey);
                    // The fields not set here keep the false and empty strings from Clear(),
                    // which are also their defaults when reading.
                    sCustNo = "0000000000";
                    sPromptTypeA = "Default";
                    sPromptTypeB = "Default";
                    sDept = "UNKNOWN";
                    sPromptTypeC = "Default";
                    sPromptTypeD = "Prompt";
                    regKey.SetValue("UseProxyServer", bUseProxy);                    
                    regKey.SetValue("ProxyServerName", sProxyServerName);
                    regKey.SetValue("ProxyServerUID", sProxyServerUID);
                    regKey.SetValue("ProxyServerPWD", sProxyServerPWD);
                    regKey.SetValue("DefCustNo", sCustNo);
                    regKey.SetValue("PromptTypeA", sPromptTypeA);
                    regKey.SetValue("DefJobNo", sJobNo);
                    regKey.SetValue("PromptTypeB", sPromptTypeB);
                    regKey.SetValue("DefDept", sDept);
                    regKey.SetValue("PromptTypeC", sPromptTypeC);
                    regKey.SetValue("DefEmpId", sEmpId);
                    regKey.SetValue("PromptTypeD", sPromptTypeD);
				}

				// regKey is non-null in both branches at this point, since CreateSubKey returns a
				// key or throws.
				regKey.Close();
                if (regKeyUser != null)
                {
                    regKeyUser.Close();
                }

            }
            catch (Exception e)
            {
                // The error is shown, not rethrown, so the fields can be left partly loaded, for
                // example after Clear has run but before the later reads.
                MessageBox.Show("Error in LoadRegistryInfo (" + e.Message + ")");
            }
        }

		public void SaveRegistryInfo()
		{
            // Opened writable, since SetValue on a read-only key fails; if the key is missing,
            // nothing is written and no message is shown.
            regKey = Registry.CurrentUser.OpenSubKey(strRegKey, true);
			if (regKey != null)
			{
				try
				{
                    regKey.SetValue("UseProxyServer", bUseProxy);
                    regKey.SetValue("ProxyServerName", sProxyServerName);
                    regKey.SetValue("ProxyServerUID", sProxyServerUID);
                    regKey.SetValue("ProxyServerPWD", sProxyServerPWD);
                    regKey.SetValue("DefCustNo", sCustNo);
                    regKey.SetValue("PromptTypeA", sPromptTypeA);
                    regKey.SetValue("DefJobNo", sJobNo);
                    regKey.SetValue("PromptTypeB", sPromptTypeB);
                    regKey.SetValue("DefDept", sDept);
                    regKey.SetValue("PromptTypeC", sPromptTypeC);
                    regKey.SetValue("DefEmpId", sEmpId);
                    regKey.SetValue("PromptTypeD", sPromptTypeD);
                }
                catch (Exception e)
                {
                    // Writing stops at the first value that fails, and the values written before
                    // it stay in the key.
                    MessageBox.Show("Error writing registry keys <" + strRegKey + "> Error (" + e.ToString() + ")");
                }
            }
			// Closes the key whether or not the writes succeeded.
			if (regKey != null)
			{
				regKey.Close();
			}
		}
	} // end of class misReg
} // end of namespace
