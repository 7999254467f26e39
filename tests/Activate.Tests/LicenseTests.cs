/*
 * Calls the licence API directly, without forms. It checks the serial shape test, the request code
 * round trip, the MAC list, the level mapping, the values kept in the registry and the INI reader.
 * The constructor clears the stored values before each test, and Machine.Store then writes just
 * what a test needs. The product level is an environment variable, so it stays at whatever an
 * earlier test set unless a test sets it itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using IniFileOp;
using WS3LicenseSupport;
using Xunit;

namespace Activate.Tests
{
    /// <summary>The licence API, the serial check and the INI reader.</summary>
    public class LicenseTests
    {
        public LicenseTests()
        {
            // Only stored values are cleared here; the level environment variable is left as it
            // was.
            Machine.Reset();
        }

        [Fact]
        public void SerialMustBeFourGroupsOfFiveCapitalsOrDigits()
        {
            WSSN sn;
            Assert.Equal(0, clsSN.wssn_parse(Machine.Serial, out sn));
            Assert.Equal(new[] { "ABCDE", "12345", "FGHIJ", "67890" }, sn.Groups);
            // Each bad input breaks one rule: null, empty, lower case, three or five groups, a
            // group of four or six, an underscore as separator, and a trailing newline. The \z
            // anchor rejects that newline where $ would accept it.
            foreach (string bad in new[] { null, "", "-----", "abcde-12345-FGHIJ-67890", "ABCDE-12345-FGHIJ", "ABCDE-12345-FGHIJ-67890-AAAAA",
                                           "ABCD-123456-FGHIJ-67890", "ABCDE_12345-FGHIJ-67890", "ABCDE-12345-FGHIJ-67890\n" })
                Assert.NotEqual(0, clsSN.wssn_parse(bad, out sn));
        }

        [Fact]
        public void RequestCodeCarriesTheSerialAndThisMachine()
        {
            StringBuilder code = new StringBuilder(1024);
            // CreateLicenseCode writes the request as hex text into the builder, and
            // ReadLicenseCode parses it back into a License_Request; both return 0 on success.
            Assert.Equal(0, new License().CreateLicenseCode(Machine.Serial, code));
            License_Request request;
            Assert.Equal(0, License.ReadLicenseCode(code.ToString(), out request));
            // The serial field may be padded with NUL characters up to its fixed width, so they
            // are trimmed before comparing.
            Assert.Equal(Machine.Serial, request.SN.TrimEnd('\0'));
            string[] macs;
            Assert.True(License.GetAllMac(out macs));
            // The request holds the first address that GetAllMac lists, or twelve zeros when none
            // is listed; its six bytes, printed as hex without dashes, must match that text.
            Assert.Equal(macs.Length == 0 ? "000000000000" : macs[0], BitConverter.ToString(request.MAC).Replace("-", ""));
            Assert.Equal(new[] { DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day },
                         new[] { (int)request.ActivateDate.Year, request.ActivateDate.Month, request.ActivateDate.Day });
            byte[] bytes;
            request.ConvertToBytes(out bytes);
            // BitConverter prints upper-case hex pairs with dashes. With the dashes removed, the
            // bytes must give back exactly the code text, so the parsed request loses nothing.
            Assert.Equal(code.ToString(), BitConverter.ToString(bytes).Replace("-", ""));

            // Changes one hex digit at index 157, a '0' to '1' and anything else to '0';
            // ReadLicenseCode must then refuse the code, so a one-character change is detected.
            string changed = code.ToString(0, 157) + (code[157] == '0' ? '1' : '0');
            Assert.NotEqual(0, License.ReadLicenseCode(changed, out request));
            // A single five-character group is not a serial, so request generation must fail for
            // it.
            Assert.NotEqual(0, LicenseCode.GenLicenseRequestCode("ABCDE", code));
        }

        [Fact]
        public void GetAllMacListsThisMachinesAddresses()
        {
            // Builds the expected list from /sys/class/net. It skips lo and takes the names in
            // ordinal order. Each address loses its colons and is upper-cased, and any address not
            // twelve characters long or all zeros is dropped.
            string[] expected = Directory.GetDirectories("/sys/class/net").Select(Path.GetFileName)
                .Where(n => n != "lo").OrderBy(n => n, StringComparer.Ordinal)
                .Select(n => File.ReadAllText("/sys/class/net/" + n + "/address").Trim().Replace(":", "").ToUpperInvariant())
                .Where(a => a.Length == 12 && a != "000000000000").ToArray();
            string[] macs;
            Assert.True(License.GetAllMac(out macs));
            Assert.Equal(expected, macs);
        }

        [Theory]
        [InlineData(0, ProductType.Unknown)]
        [InlineData(1, ProductType.Silver)]
        [InlineData(2, ProductType.Gold)]
        [InlineData(3, ProductType.Platinum)]
        [InlineData(4, ProductType.Unknown)]
        public void ProductLevelMapsTheLibraryCode(int code, ProductType level)
        {
            // Codes 1 to 3 give Silver, Gold and Platinum; 0 and an out-of-range code such as 4
            // both give Unknown.
            Machine.Level(code);
            Assert.Equal(level, License.GetProductLevel());
        }

        [Fact]
        public void NoLicenceIsValidAndNoAnswerPasses()
        {
            Assert.False(License.CheckIfAlreadyActivated());
            License_Request request;
            Assert.NotEqual(0, new License().Check(out request, "any response"));
            // A first argument that fails the shape check gives 1; a well-formed serial with an
            // answer that is not accepted gives 2.
            Assert.Equal(1, License.TelephoneActivate("ABCDE-12345", "00000-00000-00000-00000", "REQ", "AAAAA-BBBBB-CCCCC-DDDDD"));
            Assert.Equal(2, License.TelephoneActivate(Machine.Serial, "00000-00000-00000-00000", "REQ", "AAAAA-BBBBB-CCCCC-DDDDD"));
            Assert.Equal(ActivateType.NotActivated, License.GetActivateType());
        }

        [Fact]
        public void LocalStatusIsExpiredOnceAResponseWasStored()
        {
            int status;
            ushort days;
            // With nothing stored the local status is 4 with 0 days; after a Tresponse value is
            // stored it reads 5.
            Assert.True(License.GetLocalCheckLicenseStatus(out status, out days));
            Assert.Equal(new[] { 4, 0 }, new[] { status, (int)days });
            Machine.Store("Tresponse", "AAAAA-BBBBB-CCCCC-DDDDD");
            Assert.True(License.GetLocalCheckLicenseStatus(out status, out days));
            Assert.Equal(5, status);
        }

        [Fact]
        public void ActivateTypeAndSerialFollowWhatIsStored()
        {
            // Nothing stored means the current serial is the installed one, the serial Machine
            // passed to install.py.
            Assert.Equal("00000-00000-00000-00000", License.GetCurrentProductSN());
            // ActivateType 0 reads as Online and 1 as Telephone. For Telephone the serial comes
            // from the stored TSN value.
            Machine.Store("ActivateType", 0);
            Machine.Store("response", "R");
            Assert.Equal(ActivateType.Online, License.GetActivateType());
            // An online response that the library does not accept gives no serial.
            Assert.Equal("", License.GetCurrentProductSN());
            Machine.Store("ActivateType", 1);
            Machine.Store("TSN", Machine.Serial);
            Assert.Equal(ActivateType.Telephone, License.GetActivateType());
            Assert.Equal(Machine.Serial, License.GetCurrentProductSN());
        }

        [Fact]
        public void UserSettingsAreKeptInTheRegistry()
        {
            string text;
            int status;
            Assert.False(License.GetUserEmail(out text));
            Assert.True(License.SaveUserEmail("user@mail.example"));
            Assert.True(License.GetUserEmail(out text));
            Assert.Equal("user@mail.example", text);

            // The installed serial is not among the values the constructor clears, so it reads
            // back as written at install.
            Assert.True(License.GetInstallSN(out text));
            Assert.Equal("00000-00000-00000-00000", text);

            Assert.True(License.IsWarningAllow());
            License.SetWarningAllow(false);
            Assert.False(License.IsWarningAllow());
            License.SetWarningAllow(true);
            Assert.True(License.IsWarningAllow());

            Assert.False(License.GetAcceptAdSetting());
            License.SetAcceptAdSetting();
            Assert.True(License.GetAcceptAdSetting());

            // Server status reads false while none is stored; LicenseCheckServerStatus.Activate
            // stores 0.
            Assert.False(License.GetServerCheckLicenseStatus(out status));
            Assert.True(License.SetServerCheckLicenseStatus(LicenseCheckServerStatus.Activate));
            Assert.True(License.GetServerCheckLicenseStatus(out status));
            Assert.Equal(0, status);
        }

        [Fact]
        public void IniFileGivesTheDefaultForWhatItLacks()
        {
            string path = Path.GetTempFileName();
            // The file covers several reading rules. Another section has a key of the same name
            // that must not be used. A commented line starts with ';'. The key line has spaces
            // around key and value and a second '=' in the value, plus non-ASCII letters, and the
            // file is written as UTF-8.
            File.WriteAllText(path, "[Other]\nKey=other\n[ACTIVATE]\n;Key=comment\n Key = a=b Grüße \nNumber=12\nWord=x12\n", Encoding.UTF8);
            IniFiles ini = new IniFiles(path);
            // Section and key match whatever their case. Only the first '=' splits the line, and
            // the spaces around the value are trimmed.
            Assert.Equal("a=b Grüße", ini.ReadString("activate", "KEY", "d"));
            Assert.Equal("d", ini.ReadString("ACTIVATE", "Missing", "d"));
            Assert.Equal("d", ini.ReadString("Missing", "Number", "d"));
            Assert.Equal(12, ini.ReadInteger("ACTIVATE", "Number", 5));
            // A value that is not an integer gives the default, as does a file that does not
            // exist.
            Assert.Equal(5, ini.ReadInteger("ACTIVATE", "Word", 5));
            Assert.Equal("d", new IniFiles(path + ".none").ReadString("ACTIVATE", "Key", "d"));
            File.Delete(path);
        }
    }
}
