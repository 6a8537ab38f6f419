/*
 * xUnit tests call pac8028U for library info, init and firmware, live output, power-on and safe
 * values, the watchdog, gain and offset, FRAM bytes and string conversion. Most tests call Init on
 * their slot first and treat a status of 0 as success and nonzero as refusal. Range and value are
 * read back into tuples, so each check compares both at once.
 */
using System.Text;
using System.Threading;
using pac_i8028UNet;
using Xunit;

// Runs pac8028U against the driver's stand-in (stubs/). The stand-in keeps its state for the
// whole process, so each test uses its own slot.
public class Pac8028UTests
{
    [Fact]
    public void LibVersionAndDateAreShownAsMainPageShowsThem()
    {
        // X4 pads to at least four digits, and the anchored pattern also fails if the version
        // needs more than four.
        Assert.Matches("^[0-9A-F]{4}$", string.Format("{0:X4}", pac8028U.LibVersion()));
        // The whole 32-byte buffer comes back: the date, then NUL padding.
        Assert.Matches(@"^[A-Z][a-z]{2} [ \d]\d \d{4}\0{21}$", pac8028U.LibDate());
    }

    [Fact]
    public void InitThenFirmwareVersion()
    {
        short firmware = 0;
        // Slot 0 holds a module: Init returns 0, and FirmwareVersion then fills in a nonzero
        // version.
        Assert.Equal(0, pac8028U.Init(0));
        Assert.Equal(0, pac8028U.FirmwareVersion(0, ref firmware));
        Assert.NotEqual(0, firmware);
    }

    [Fact]
    public void InitFailsOnSlotWithoutModule()
    {
        short firmware = 0;
        // Slot 8 holds no module, so both calls fail and firmware keeps its starting 0.
        Assert.NotEqual(0, pac8028U.Init(8));
        Assert.NotEqual(0, pac8028U.FirmwareVersion(8, ref firmware));
        Assert.Equal(0, firmware);
    }

    [Fact]
    public void LiveOutputWriteReadAndLastStatus()
    {
        short range = -1, hex = 0;
        float value = 0;
        pac8028U.Init(1);
        Assert.Equal(0, pac8028U.WriteAO(1, 0, 1, 2.5f));
        Assert.Equal(0, pac8028U.LastOutputStatus(1));
        pac8028U.ReadAO(1, 0, ref range, ref value);
        Assert.Equal((1, 2.5f), (range, value));
        pac8028U.ReadAOHex(1, 0, ref range, ref hex);
        // 2.5 in range 1 comes back as 8192, which is 2.5 × 3276.8, so this range maps 10.0 to
        // 32768 counts. The 12.0 written below lies beyond that.
        Assert.Equal(8192, hex);

        Assert.Equal(0, pac8028U.WriteAOHex(1, 1, 0, -16384));
        pac8028U.ReadAOHex(1, 1, ref range, ref hex);
        // The hex write stores range 0 and the raw word -16384, and the read returns both
        // unchanged.
        Assert.Equal((0, -16384), (range, hex));

        // A value outside the range is refused, stored nowhere, and becomes the last status.
        short status = pac8028U.WriteAO(1, 0, 1, 12f);
        Assert.NotEqual(0, status);
        Assert.Equal(status, pac8028U.LastOutputStatus(1));
        pac8028U.ReadAO(1, 0, ref range, ref value);
        Assert.Equal((1, 2.5f), (range, value));
    }

    [Fact]
    public void PowerOnValuesAndEnableStatus()
    {
        short range = -1, hex = 0, enabled = 0;
        float value = -1;
        pac8028U.Init(2);
        Assert.Equal(0, pac8028U.SetPowerOnEnableStatus(2, 1));
        Assert.Equal(0, pac8028U.GetPowerOnEnableStatus(2, ref enabled));
        Assert.Equal(1, enabled);

        // Range 3 accepts 12.0, which range 1 refused for the live output, so the allowed value
        // depends on the range code.
        Assert.Equal(0, pac8028U.WritePowerOn_AO(2, 0, 3, 12f));
        pac8028U.ReadPowerOn_AO(2, 0, ref range, ref value);
        Assert.Equal((3, 12f), (range, value));
        Assert.Equal(0, pac8028U.WritePowerOnHex_AO(2, 1, 2, 16384));
        pac8028U.ReadPowerOnHex_AO(2, 1, ref range, ref hex);
        Assert.Equal((2, 16384), (range, hex));

        // The live output is not touched by a power-on write.
        pac8028U.ReadAO(2, 0, ref range, ref value);
        // Channel 0's live output was never written on slot 2, so it still reads range 0 and value
        // 0.
        Assert.Equal((0, 0f), (range, value));
    }

    [Fact]
    public void SafeValues()
    {
        short range = -1, hex = 0;
        float value = -1;
        pac8028U.Init(3);
        Assert.Equal(0, pac8028U.WriteSafe_AO(3, 0, 0, -7.5f));
        pac8028U.ReadSafe_AO(3, 0, ref range, ref value);
        Assert.Equal((0, -7.5f), (range, value));
        Assert.Equal(0, pac8028U.WriteSafeHex_AO(3, 1, 1, 32767));
        pac8028U.ReadSafeHex_AO(3, 1, ref range, ref hex);
        Assert.Equal((1, 32767), (range, hex));
        // Range code 4 is refused for a safe write.
        Assert.NotEqual(0, pac8028U.WriteSafe_AO(3, 2, 4, 1f));
    }

    [Fact]
    public void WatchdogTimesOutToSafeValuesUntilReset()
    {
        short enabled = 0, range = -1;
        uint timeout = 0;
        int overwrite = -1;
        float value = 0;
        pac8028U.Init(4);
        pac8028U.WriteSafe_AO(4, 0, 1, 7.5f);
        pac8028U.WriteAO(4, 0, 1, 2f);
        // Enabled with a timeout of 300 and overwrite 0. The sleeps below treat the timeout as
        // milliseconds.
        Assert.Equal(0, pac8028U.SetModuleWDTConfig(4, 1, 300, 0));
        Assert.Equal(0, pac8028U.GetModuleWDTConfig(4, ref enabled, ref timeout, ref overwrite));
        Assert.Equal((1, 300u, 0), (enabled, timeout, overwrite));

        // Refreshing at 150 ms restarts the 300 ms count. At the check 200 ms later it has not
        // expired, although 350 ms have passed since enabling.
        Thread.Sleep(150);
        pac8028U.RefreshWDT(4);
        Thread.Sleep(200);
        Assert.Equal(0, pac8028U.IsWDTTimeout(4));

        // 400 ms more with no refresh passes 300, so the watchdog trips. Channel 0 then shows its
        // safe value 7.5 in place of the live 2.0, and further live writes are refused.
        Thread.Sleep(400);
        Assert.Equal(1, pac8028U.IsWDTTimeout(4));
        pac8028U.ReadAO(4, 0, ref range, ref value);
        Assert.Equal((1, 7.5f), (range, value));
        Assert.NotEqual(0, pac8028U.WriteAO(4, 0, 1, 2f));

        // ResetWDT clears the timeout flag, and the same live write then succeeds again.
        pac8028U.ResetWDT(4);
        Assert.Equal(0, pac8028U.IsWDTTimeout(4));
        Assert.Equal(0, pac8028U.WriteAO(4, 0, 1, 2f));
    }

    [Fact]
    public void GainOffsetForRange()
    {
        ushort gain = 0;
        short offset = -1;
        pac8028U.Init(5);
        pac8028U.ReadGainOffset(5, 7, 3, ref gain, ref offset);
        // Channel 7 in range 3 on a fresh slot reads gain 32768 and offset 0.
        Assert.Equal((32768, 0), (gain, offset));
    }

    [Fact]
    public void FramByteWriteRead()
    {
        byte data = 0;
        pac8028U.Init(6);
        // Second and third arguments of 3 and 255 are accepted, while a second argument of 4 is
        // refused below.
        Assert.Equal(0, pac8028U.FRAM_WriteByte(6, 3, 255, 0xA5));
        Assert.Equal(0, pac8028U.FRAM_ReadByte(6, 3, 255, ref data));
        Assert.Equal(0xA5, data);
        Assert.NotEqual(0, pac8028U.FRAM_WriteByte(6, 4, 0, 1));
    }

    [Fact]
    public void Arr2StrReadsUtf16()
    {
        // Arr2Str decodes the bytes as UTF-16 little-endian, the encoding Encoding.Unicode
        // produces.
        Assert.Equal("AO 2.5", pac8028U.Arr2Str(Encoding.Unicode.GetBytes("AO 2.5")));
    }
}
