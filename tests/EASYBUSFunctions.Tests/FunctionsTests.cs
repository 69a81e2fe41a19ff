/*
 * Checks the functions of EASYBUSFunctions against a bus described by a device file whose path is
 * set in EASYBUS_SIM_CONFIG. Each bus test first writes its devices through Bus, then opens a
 * port, calls functions and asserts their results and error codes. It closes the port in finally,
 * so the next test can open it again. The Conversions and ErrorReport tests run without any port
 * open.
 */
using System;
using System.IO;
using EASYBUSCommands;
using Xunit;

namespace EASYBUSFunctions.Tests
{
    /// <summary>
    /// The bus functions against the stand-in driver (libEASYB32E.so beside the test assembly),
    /// each test with a device file of its own; the driver reads it again when it has changed.
    /// </summary>
    public class FunctionsTests : IDisposable
    {
        /// <summary>
        /// One path per test run, built from a fresh GUID in the temp folder. The field is static,
        /// so every test of the class writes this same file, and Bus overwrites its content first.
        /// </summary>
        private static readonly string priv_str_Config = Path.Combine(Path.GetTempPath(), "easybus-functions-tests-" + Guid.NewGuid().ToString("N") + ".conf");

        /// <summary>
        /// Sets the variable before writing the file, so both are in place by the time
        /// CloseCom(-255) runs and the test goes on to OpenCom. Tests call this first, with the
        /// whole device text.
        /// </summary>
        private static void Bus(string param_str_Devices)
        {
            Environment.SetEnvironmentVariable("EASYBUS_SIM_CONFIG", priv_str_Config);
            File.WriteAllText(priv_str_Config, param_str_Devices);
            Functions.CloseCom(-255);
        }

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so the device file
        /// is removed after every test and the next Bus call writes it anew.
        /// </summary>
        public void Dispose()
        {
            File.Delete(priv_str_Config);
        }

        /// <summary>
        /// Port section put in front of most device texts here; converter = 1 is the same in each
        /// test that uses it.
        /// </summary>
        private const string Port1 = "[port 1]\nconverter = 1\n";

        [Fact]
        public void Sysinit_AssignsAddressesInIDOrder_AndNodeSysinitFindsTheNode()
        {
            // Sysinit reports 2 and NodeSysinit reports 1, and the eb3000's ID only turns up at
            // 508 after NodeSysinit.
            Bus(Port1 +
                "[device]\nkind = temp id = 0x01000200 address = 9\n" +
                "[device]\nkind = rh id = 0x01100100 address = 3\n" +
                "[device]\nkind = eb3000 id = 0x09000001 address = 4092\n");
            Assert.True(Functions.OpenCom(1, 4800, 1) > 0);
            try
            {
                Assert.Equal(2, Functions.Sysinit(255));
                short address = 0;
                int id;
                // The search starts from address 0 and writes back where it found a module:
                // address 1, with the lower ID 0x01000200. 0x01100100 is higher and lands on 2,
                // and the old address 9 now answers -23.
                Assert.Equal(0, Functions.SearchIDAndAssignAddress(ref address, out id));
                Assert.Equal(1, address);
                Assert.Equal(0x01000200, id);
                Assert.Equal(0x01100100, Functions.GetIDNumber(2));
                Assert.Equal(-23, Functions.GetIDNumber(9));

                Assert.Equal(1, Functions.NodeSysinit());
                address = 0;
                Assert.Equal(0, Functions.SearchIDAndAssignAddress(ref address, out id));
                // After NodeSysinit the same search from 0 ends at 508 with the eb3000's ID, while
                // a search started from 1 returns a negative code.
                Assert.Equal(508, address);
                Assert.Equal(0x09000001, Functions.GetIDNumber(508));
                address = 1;
                Assert.True(Functions.SearchIDAndAssignAddress(ref address, out id) < 0);
            }
            finally { Functions.CloseCom(1); }
        }

        [Fact]
        public void AlarmLimit_WrittenAndReadBack_OutOfRangeGivesStoredValue_MissingCodeNotSupported()
        {
            Bus(Port1 + "[device]\nkind = temp id = 0x01000123 address = 1 display = 0 120 1 alarm = 10 90 5\n");
            Assert.True(Functions.OpenCom(1, 4800, 6) > 0);
            try
            {
                short priority = 0;
                int data = 0;
                double value = 80;
                // value goes in by ref: the write takes 80 from it, and the read puts the stored
                // limit back into it.
                Assert.Equal(0, Functions.Transmit(1, EBTransmitFunktion.ALARM_MAX_WRITE, ref priority, ref value, ref data));
                value = 0;
                Assert.Equal(0, Functions.Transmit(1, EBTransmitFunktion.ALARM_MAX_READ, ref priority, ref value, ref data));
                Assert.Equal(80, value);

                value = 150;
                // 150 lies above 120, the second number after display in the device line. The
                // write returns -44 and value comes back as 120.
                Assert.Equal(-44, Functions.Transmit(1, EBTransmitFunktion.ALARM_MAX_WRITE, ref priority, ref value, ref data));
                Assert.Equal(120, value);

                // This function code returns -38 on this temp module, the result the test name
                // calls not supported.
                Assert.Equal(-38, Functions.Transmit(1, EBTransmitFunktion.EB_GetWorkScale, ref priority, ref value, ref data));
            }
            finally { Functions.CloseCom(1); }
        }

        [Fact]
        public void DeviceDesignator_WrittenAndRead_TooLongNameGivesStoredName()
        {
            Bus(Port1 + "[device]\nkind = temp id = 0x01000123 address = 1 name = Kessel\n");
            Assert.True(Functions.OpenCom(1, 4800, 6) > 0);
            try
            {
                string name = "Halle 2";
                Assert.Equal(0, Functions.SetDeviceDesignator(1, ref name));
                Assert.Equal(0, Functions.GetDeviceDesignator(1, out name));
                Assert.Equal("Halle 2", name);

                name = "Vorlauf Heizkreis 12";
                // Twenty characters is too long: the call returns -44 and hands back, through ref,
                // the name cut to its first 16 characters.
                Assert.Equal(-44, Functions.SetDeviceDesignator(1, ref name));
                Assert.Equal("Vorlauf Heizkreis 12".Substring(0, 16), name);
            }
            finally { Functions.CloseCom(1); }
        }

        [Fact]
        public void SetAddress_MovesTheModuleWithThisID()
        {
            Bus(Port1 + "[device]\nkind = temp id = 0x01000300 address = 1\n[device]\nkind = rh id = 0x01100301 address = 2\n");
            Assert.True(Functions.OpenCom(1, 4800, 6) > 0);
            try
            {
                // The move is made by ID, not by address: the temp module goes from 1 to 7,
                // address 1 then answers -23, and the rh module stays at 2.
                Assert.True(Functions.SetAddress(0x01000300, 7) >= 0);
                Assert.Equal(7, Functions.GetAddress(0x01000300));
                Assert.Equal(0x01000300, Functions.GetIDNumber(7));
                Assert.Equal(-23, Functions.GetIDNumber(1));
                Assert.Equal(2, Functions.GetAddress(0x01100301));
            }
            finally { Functions.CloseCom(1); }
        }

        [Fact]
        public void SearchEasyBusMaster_FindsTransformer_AndIsNoErrorWithoutMaster()
        {
            // Port 1 has a master line and port 2 has none, so the same call is tried on both
            // ports, each opened and closed on its own.
            Bus(Port1 + "master = EBUW232A 2.3\n[port 2]\nconverter = 6\n[device]\nkind = temp id = 0x01000123 address = 1\n");
            BusMaster master;
            Assert.True(Functions.OpenCom(1, 4800, 1) > 0);
            try
            {
                Assert.Equal(0, Functions.SearchEasyBusMaster(out master));
            }
            finally { Functions.CloseCom(1); }
            // master is read after CloseCom, since the out value stays set. Name is cut at its
            // first space, so it must contain one; with IndexOf at -1, Remove throws.
            Assert.Equal("EBUW232A", master.Name.Remove(master.Name.IndexOf(" ")));
            Assert.Equal(2.3, master.ProductRevision, 6);
            Assert.True(master.IsBusCapable);

            Assert.True(Functions.OpenCom(2, 4800, 6) > 0);
            try
            {
                // Without a master the call still returns a non-negative code and sets master to
                // null.
                Assert.True(Functions.SearchEasyBusMaster(out master) >= 0);
                Assert.Null(master);
            }
            finally { Functions.CloseCom(2); }
        }

        [Fact]
        public void Conversions_IDTextRoundTrip_AndEASYBusIntegerBothWays()
        {
            // Eight hex digits with leading zeros. Parsing the text gives the number back, and the
            // -23 error code survives the round trip as well.
            Assert.Equal("01000123", Conversions.GetIDNumberAsString(0x01000123));
            Assert.Equal(0x01000123, Conversions.GetIDNumberFromString(Conversions.GetIDNumberAsString(0x01000123)));
            Assert.Equal(-23, Conversions.GetIDNumberFromString(Conversions.GetIDNumberAsString(-23)));

            // 8 with one decimal becomes 0x4050, and 0x4050 read back gives 8.0.
            Assert.Equal(0x4050, Conversions.ConvertToEASYBusInteger(8, 1));
            Assert.Equal(8.0, Conversions.ConvertFromEASYBusInteger(0x4050));
            // 2000.5 s does not fit with one decimal: whole seconds are kept
            Assert.Equal(2001.0, Conversions.ConvertFromEASYBusInteger((ushort)Conversions.ConvertToEASYBusInteger(2000.5, 1)));
        }

        [Fact]
        public void GetDLLInfo_IsZeroWithTheDriverInPlace()
        {
            // Called with no port open; 0 is expected.
            Assert.Equal(0, ErrorReport.GetDLLInfo());
        }
    }
}
