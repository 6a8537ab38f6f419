// What MainPage and the AO Output page do, on one channel:
// dotnet run --project examples/AO_Output -- SLOT CHANNEL RANGE VALUE
using System;
using pac_i8028UNet;

// Reads slot, channel, range code and value from the four command-line arguments. It prints the
// library version and date, initialises the module in that slot and shows its firmware version. It
// then prints the channel's gain and offset for the range, writes the value to the live output,
// and reads it back both as a value and as a raw hex word.
short slot = short.Parse(args[0]);
int ch = int.Parse(args[1]);
short range = short.Parse(args[2]);
float value = float.Parse(args[3]);

Console.WriteLine("Library Version: {0:X4}", pac8028U.LibVersion());
Console.WriteLine("Library Date: {0}", pac8028U.LibDate());

// Init's status is only printed, so a failed Init does not stop the later calls.
short init = pac8028U.Init(slot);
short firmware = 0;
pac8028U.FirmwareVersion(slot, ref firmware);
Console.WriteLine("Init: {0} ({1}), Firmware Version: {2:X4}", init, init == 0 ? "Init OK!!" : "Init Failed!!", firmware);

ushort gain = 0;
short offset = 0;
pac8028U.ReadGainOffset(slot, ch, range, ref gain, ref offset);
Console.WriteLine("Gain: {0}, Offset: {1}", gain, offset);

Console.WriteLine("WriteAO status: {0}", pac8028U.WriteAO(slot, ch, range, value));

short readRange = -1, readHex = 0;
float readValue = 0;
pac8028U.ReadAO(slot, ch, ref readRange, ref readValue);
Console.WriteLine("ReadAO: range {0}, value {1}", readRange, readValue);
pac8028U.ReadAOHex(slot, ch, ref readRange, ref readHex);
Console.WriteLine("ReadAOHex: range {0}, hex {1:X4}", readRange, readHex);
