/*
 * Tests misReg against the current user's registry. Each test starts from a deleted configuration
 * key, sets it up directly or through misReg, then checks what LoadRegistryInfo reads and what
 * SaveRegistryInfo writes. Stored reads raw values, so a test can check the stored text, such as a
 * bool kept as "False", apart from what misReg parses back.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace TCLOCKPC
{
	/// <summary>
	/// One class, so xunit runs these one at a time; each starts with the configuration key deleted.
	/// </summary>
	public class misRegTests
	{
		/// <summary>
		/// The tests assume misReg reads and writes this same path under HKEY_CURRENT_USER.
		/// </summary>
		private const string strRegKey = @"Software\Alnevan Information Services Inc.\TCLOCKPC\configuration";

		public misRegTests()
		{
			// Passing false makes this do nothing when the key is absent, so a first run does not
			// throw.
			Registry.CurrentUser.DeleteSubKeyTree(strRegKey, false);
		}

		/// <summary>
		/// Returns the stored object as it is, a string or an int, without misReg's parsing.
		/// </summary>
		private static object Stored(string name)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(strRegKey))
			{
				return key.GetValue(name);
			}
		}

		[Fact]
		public void FirstLoadCreatesKeyWithDefaults()
		{
			// With no key present, loading creates it and writes defaults, which a second instance
			// then reads back.
			new misReg().LoadRegistryInfo();

			Assert.Equal("False", Stored("UseProxyServer"));
			Assert.Equal("0000000000", Stored("DefCustNo"));
			misReg reg = new misReg();
			reg.LoadRegistryInfo();
			Assert.False(reg.bUseProxy);
			Assert.Equal("0000000000", reg.sCustNo);
			Assert.Equal("UNKNOWN", reg.sDept);
			Assert.Equal("Prompt", reg.sPromptTypeD);
		}

		[Fact]
		public void SavedFieldsLoadBack()
		{
			misReg reg = new misReg();
			reg.LoadRegistryInfo();
			reg.bUseProxy = true;
			reg.sProxyServerName = "proxy";
			reg.sProxyServerUID = "uid";
			reg.sProxyServerPWD = "pwd";
			reg.sCustNo = "42";
			reg.sPromptTypeA = "A";
			reg.sJobNo = "J1";
			reg.sPromptTypeB = "B";
			reg.sDept = "SHOP";
			reg.sPromptTypeC = "C";
			reg.sEmpId = "E7";
			reg.sPromptTypeD = "D";
			reg.SaveRegistryInfo();

			Assert.Equal("True", Stored("UseProxyServer"));
			misReg loaded = new misReg();
			loaded.LoadRegistryInfo();
			Assert.True(loaded.bUseProxy);
			// The array comparison checks every string field in order, so two swapped values fail
			// the test.
			Assert.Equal(new[] { "proxy", "uid", "pwd", "42", "A", "J1", "B", "SHOP", "C", "E7", "D" },
				new[] { loaded.sProxyServerName, loaded.sProxyServerUID, loaded.sProxyServerPWD, loaded.sCustNo,
					loaded.sPromptTypeA, loaded.sJobNo, loaded.sPromptTypeB, loaded.sDept, loaded.sPromptTypeC,
					loaded.sEmpId, loaded.sPromptTypeD });
		}

		[Fact]
		public void MissingValuesTakeDefaultsAndOnlyExactTrueTurnsProxyOn()
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(strRegKey))
			{
				// Lowercase "true" must leave the proxy off, and each value not written here must
				// load as its default.
				key.SetValue("UseProxyServer", "true");
				key.SetValue("ProxyServerName", "proxy");
			}

			misReg reg = new misReg();
			reg.LoadRegistryInfo();
			Assert.False(reg.bUseProxy);
			Assert.Equal("proxy", reg.sProxyServerName);
			Assert.Equal("", reg.sProxyServerUID);
			Assert.Equal("0000000000", reg.sCustNo);
			Assert.Equal("Default", reg.sPromptTypeA);
			Assert.Equal("", reg.sJobNo);
			Assert.Equal("UNKNOWN", reg.sDept);
			Assert.Equal("Default", reg.sPromptTypeC);
			Assert.Equal("Prompt", reg.sPromptTypeD);
		}

		[Fact]
		public void SaveWithoutKeySavesNothing()
		{
			misReg reg = new misReg();
			reg.sCustNo = "42";
			// Nothing was loaded first, so no key exists, and saving must not create one.
			reg.SaveRegistryInfo();

			Assert.Null(Registry.CurrentUser.OpenSubKey(strRegKey));
		}

		[Fact]
		public void NonStringValueShowsErrorAndLeavesLaterFieldsCleared()
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(strRegKey))
			{
				key.SetValue("ProxyServerName", "proxy");
				// This is stored as a DWORD rather than a string, so reading it fails inside
				// LoadRegistryInfo.
				key.SetValue("ProxyServerUID", 7);
				key.SetValue("DefCustNo", "42");
			}
			misReg reg = new misReg();
			reg.sEmpId = "held";
			int shown = 0;
			// A WinForms timer ticks on the message loop that the modal error window runs, so it
			// can close that window while LoadRegistryInfo blocks; shown counts the closes.
			Timer closer = new Timer();
			closer.Interval = 200;
			closer.Tick += delegate
			{
				if (Application.OpenForms.Count > 0)
				{
					shown++;
					Application.OpenForms[0].Close();
				}
			};
			closer.Start();
			reg.LoadRegistryInfo();
			closer.Stop();

			// Exactly one window is shown. Fields read before the failing value keep their values,
			// and every field after it ends up empty, including sEmpId, which was set beforehand.
			Assert.Equal(1, shown);
			Assert.Equal("proxy", reg.sProxyServerName);
			Assert.Equal("", reg.sProxyServerUID);
			Assert.Equal("", reg.sCustNo);
			Assert.Equal("", reg.sEmpId);
		}
	}
}
