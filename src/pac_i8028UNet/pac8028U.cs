/*
 * Wraps the functions of the native library pac_i8028U_UWP_x64.dll in static C# methods. Each
 * public method forwards its arguments unchanged to the matching extern declaration in the nested
 * NativeMethods class. It hands back the native short status, or nothing where the import is
 * declared void; values come back through ref parameters that the native side writes into the
 * caller's variables. LibDate is the only wrapper that adds work: it supplies a buffer for the
 * date and turns its bytes into a string. The class holds no state, so each call goes straight to
 * the DLL with the slot number it is given.
 */
using System;

namespace pac_i8028UNet
{
    //i8028U class
    public class pac8028U
    {
        /// <summary>
        /// Keeps the extern declarations private so callers reach the DLL only through pac8028U's
        /// wrappers. Native pointers become ref arguments, so the marshaller passes the address of
        /// the caller's variable, and a byte array is passed as a pointer to its first element.
        /// Every import uses the default DllImport settings, and no string crosses the boundary.
        /// </summary>
        private class NativeMethods
        {
            //DLL Real Import
            //I16 WINAPI ---->  short
            //I16* ---->  ref short
            //U8[]---->  byte[]
            //f32 ---->  float
            //U16*--------->>> ref ushort
            //U32*--------->>ref uint
            //I32*--------->>ref int

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_GetLibVersion
            public static extern short pac_i8028U_GetLibVersion();

            /// <summary>
            /// No length is passed with the array. A byte array is pinned for the call, so the
            /// native writes land directly in the managed array, which LibDate sizes at 32 bytes.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_GetLibDate
            public static extern void pac_i8028U_GetLibDate(byte[]libDate);
            
            /// <summary>
            /// Returns a status code and writes the version into ver through its address; if
            /// nothing is written, the caller's variable keeps its old value.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_GetFirmwareVersion
            public static extern short pac_i8028U_GetFirmwareVersion(int slot, ref short ver);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_Init
            public static extern short pac_i8028U_Init(int slot);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_GetModuleLastOutputStatus
            public static extern short pac_i8028U_GetModuleLastOutputStatus(int slot);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_SetPowerOnEnStatus
            public static extern short pac_i8028U_SetPowerOnEnStatus(int slot, short status);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_GetPowerOnEnStatus
            public static extern short pac_i8028U_GetPowerOnEnStatus(int slot, ref short status);

            /// <summary>
            /// The float writes take a gain code plus a float value. The matching reads return void
            /// and report gain and value only through their ref arguments, so a read gives no
            /// status to check.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_WriteAO
            public static extern short pac_i8028U_WriteAO(int slot, int ch, short gain, float aoData);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_ReadAO
            public static extern void pac_i8028U_ReadAO(int slot, int ch, ref short gain, ref float aoData);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_WritePowerOn_AO
            public static extern short pac_i8028U_WritePowerOn_AO(int slot, int ch, short gain, float aoData);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_ReadPowerOn_AO
            public static extern void pac_i8028U_ReadPowerOn_AO(int slot, int ch, ref short gain, ref float aoData);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_WriteSafe_AO
            public static extern short pac_i8028U_WriteSafe_AO(int slot, int ch, short gain, float aoData);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_ReadSafe_AO
            public static extern void pac_i8028U_ReadSafe_AO(int slot, int ch, ref short gain, ref float aoData);

            /// <summary>
            /// The Hex variants mirror the float calls but carry the output as a raw short instead
            /// of a float, for the live output and for the power-on and safe values alike.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_WriteAOHex
            public static extern short pac_i8028U_WriteAOHex(int slot, int ch, short gain, short aoHex);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_ReadAOHex
            public static extern void pac_i8028U_ReadAOHex(int slot, int ch, ref short gain, ref short aoHex);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_WritePowerOnHex_AO
            public static extern short pac_i8028U_WritePowerOnHex_AO(int slot, int ch, short gain, short aoHex);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_ReadPowerOnHex_AO
            public static extern void pac_i8028U_ReadPowerOnHex_AO(int slot, int ch, ref short gain, ref short aoHex);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_WriteSafeHex_AO
            public static extern short pac_i8028U_WriteSafeHex_AO(int slot, int ch, short gain, short aoHex);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_ReadSafeHex_AO
            public static extern void pac_i8028U_ReadSafeHex_AO(int slot, int ch, ref short gain, ref short aoHex);

            /// <summary>
            /// FRAM bytes are addressed by block and address within the slot; the read returns a
            /// status and stores the byte through data.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_FRAM_WriteByte
            public static extern short pac_i8028U_FRAM_WriteByte(int slot, int block, int address, byte data);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_FRAM_ReadByte
            public static extern short pac_i8028U_FRAM_ReadByte(int slot, int block, int address, ref byte data);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_GetModuleWDTStatus
            public static extern short pac_i8028U_GetModuleWDTStatus(int slot);

            /// <summary>
            /// Fills three outputs at once: a short enable flag, an unsigned timeout and a 32-bit
            /// overwrite flag. SetModuleWDTConfig takes the same three by value.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_GetModuleWDTConfig
            public static extern short pac_i8028U_GetModuleWDTConfig(int slot, ref short enStatus, ref uint wdtTimeout, ref Int32 ifWDT_Overwrite);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_SetModuleWDTConfig
            public static extern short pac_i8028U_SetModuleWDTConfig(int slot, short enStatus, uint wdtTimeout, Int32 ifWDT_Overwrite);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_ResetModuleWDT
            public static extern void pac_i8028U_ResetModuleWDT(int slot);

            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_RefreshModuleWDT
            public static extern void pac_i8028U_RefreshModuleWDT(int slot);

            /// <summary>
            /// The gain code is passed by value and selects what is read. gVal comes back as an
            /// unsigned short and oVal as a signed one, through the two ref arguments.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("pac_i8028U_UWP_x64.dll")]
            //pac_i8028U_ReadAO_GainOffset
            public static extern void pac_i8028U_ReadAO_GainOffset(int slot, int ch, short gain, ref ushort gVal, ref short oVal);
        }//End of class NativeMethods

        //Define
        private const string lib = "pac_i8028U_UWP_x64.dll";

        //pac_i8028U_GetLibVersion
        public static short LibVersion()
        {
            return NativeMethods.pac_i8028U_GetLibVersion();
        }

        //pac_i8028U_GetFirmwareVersion
        public static short FirmwareVersion(int slot, ref short firmware)
        {
            // Passes the caller's variable by reference, so the version lands in that variable
            // itself rather than in a copy.
            return NativeMethods.pac_i8028U_GetFirmwareVersion(slot, ref firmware);
        }

        //pac_i8028U_GetLibDate
        public static String LibDate()
        {
            // A new array is all zeros, so any bytes the native call leaves untouched stay zero
            // and later decode as NUL characters.
            byte[] b=new byte[32];

            NativeMethods.pac_i8028U_GetLibDate(b);
            // AscArr2Str decodes all 32 bytes, so the string always has 32 characters: date text
            // of 11 bytes comes back as those 11 characters followed by 21 NUL characters. ASCII
            // decoding also replaces any byte above 0x7F with a question mark.
            return AscArr2Str(b);
        }//End of LibDate

        //pac_i8028U_Init
        public static short Init(int slot)
        {
            // Returns the native status unchanged; MainPage treats 0 as success and reads the
            // firmware version only then.
            return NativeMethods.pac_i8028U_Init(slot);
        }//End of Init

        //pac_i8028U_GetModuleLastOutputStatus
        public static short LastOutputStatus(int slot)
        {
            return NativeMethods.pac_i8028U_GetModuleLastOutputStatus(slot);
        }

        //pac_i8028U_SetPowerOnEnStatus
        public static short SetPowerOnEnableStatus(int slot, short powerType)
        {
            // The native enable status is exposed here as powerType. The value is passed through
            // without any check or conversion, both in this setter and in the getter below.
            return NativeMethods.pac_i8028U_SetPowerOnEnStatus(slot, powerType);
        }//End of SetPowerOnEnableStatus

        //pac_i8028U_GetPowerOnEnStatus
        public static short GetPowerOnEnableStatus(int slot, ref short powerType)
        {
            return NativeMethods.pac_i8028U_GetPowerOnEnStatus(slot, ref powerType);
        }//End of GetPowerOnEnableStatus

        //pac_i8028U_WritePowerOn_AO
        public static short WritePowerOn_AO(int slot, int ch, short gain, float aoData)
        {
            // Stores a power-on value for one channel; the safe-value and Hex variants below
            // follow the same forward-and-return pattern.
            return NativeMethods.pac_i8028U_WritePowerOn_AO(slot, ch, gain, aoData);
        }//End of WritePowerOn_AO

        //pac_i8028U_ReadPowerOn_AO
        public static void ReadPowerOn_AO(int slot, int ch, ref short gain, ref float aoData)
        {
            NativeMethods.pac_i8028U_ReadPowerOn_AO(slot, ch, ref gain, ref aoData);
        }//End of ReadPowerOn_AO

        //pac_i8028U_WriteSafe_AO
        public static short WriteSafe_AO(int slot, int ch, short gain, float aoData)
        {
            return NativeMethods.pac_i8028U_WriteSafe_AO(slot, ch, gain, aoData);
        }//End of WriteSafe_AO

        //pac_i8028U_ReadSafe_AO
        public static void ReadSafe_AO(int slot, int ch, ref short gain, ref float aoData)
        {
            NativeMethods.pac_i8028U_ReadSafe_AO(slot, ch, ref gain, ref aoData);
        }//End of ReadSafe_AO

        //pac_i8028U_WritePowerOnHex_AO
        public static short WritePowerOnHex_AO(int slot, int ch, short gain, short hVal)
        {
            return NativeMethods.pac_i8028U_WritePowerOnHex_AO(slot, ch, gain, hVal);
        }//End of WritePowerOnHex_AO

        //pac_i8028U_ReadPowerOnHex_AO
        public static void ReadPowerOnHex_AO(int slot, int ch, ref short gain, ref short hVal)
        {
            NativeMethods.pac_i8028U_ReadPowerOnHex_AO(slot, ch, ref gain, ref hVal);
        }//End of ReadPowerOnHex_AO

        //pac_i8028U_WriteSafeHex_AO
        public static short WriteSafeHex_AO(int slot, int ch, short gain, short hVal)
        {
            return NativeMethods.pac_i8028U_WriteSafeHex_AO(slot, ch, gain, hVal);
        }//End of WriteSafeHex_AO

        //pac_i8028U_ReadSafeHex_AO
        public static void ReadSafeHex_AO(int slot, int ch, ref short gain, ref short hVal)
        {
            NativeMethods.pac_i8028U_ReadSafeHex_AO(slot, ch, ref gain, ref hVal);
        }//End of ReadSafeHex_AO

        //pac_i8028U_SetModuleWDTConfig
        public static short SetModuleWDTConfig(int slot, short enStatus, uint wdtTimeout, int ifWDT_Overwrite)
        {
            // The int parameter here and the Int32 in the import are the same type, so
            // ifWDT_Overwrite reaches the DLL without conversion.
            return NativeMethods.pac_i8028U_SetModuleWDTConfig(slot, enStatus, wdtTimeout, ifWDT_Overwrite);
        }

        //pac_i8028U_GetModuleWDTConfig
        public static short GetModuleWDTConfig(int slot, ref short enStatus, ref uint wdtTimeout, ref int ifWDT_Overwrite)
        {
            return NativeMethods.pac_i8028U_GetModuleWDTConfig(slot, ref enStatus, ref wdtTimeout, ref ifWDT_Overwrite);
        }

        //pac_i8028U_GetModuleWDTStatus
        public static short IsWDTTimeout(int slot)
        {
            // Returns the native short status unchanged rather than a bool, so callers compare the
            // value themselves.
            return NativeMethods.pac_i8028U_GetModuleWDTStatus(slot);
        }

        //pac_i8028U_RefreshModuleWDT
        public static void RefreshWDT(int slot)
        {
            // Refresh and reset are declared void, so neither returns a status to the caller.
            NativeMethods.pac_i8028U_RefreshModuleWDT(slot);
        }

        //pac_i8028U_ResetModuleWDT
        public static void ResetWDT(int slot)
        {
            NativeMethods.pac_i8028U_ResetModuleWDT(slot);
        }

        //pac_i8028U_WriteAO
        public static short WriteAO(int slot, int ch, short gain, float aoData)
        {
            // Writes the live output of one channel; ReadAO below reads back gain and value
            // through its ref arguments.
            return NativeMethods.pac_i8028U_WriteAO(slot, ch, gain, aoData);
        }//End of WriteAO

        //pac_i8028U_ReadAO
        public static void ReadAO(int slot, int ch, ref short gain, ref float aoData)
        {
            NativeMethods.pac_i8028U_ReadAO(slot, ch, ref gain, ref aoData);
        }//End of ReadAO

        //pac_i8028U_WriteAOHex
        public static short WriteAOHex(int slot, int ch, short gain, short aoHex)
        {
            return NativeMethods.pac_i8028U_WriteAOHex(slot, ch, gain, aoHex);
        }//End of WriteAOHex

        //pac_i8028U_ReadAOHex
        public static void ReadAOHex(int slot, int ch, ref short gain, ref short aoHex)
        {
            NativeMethods.pac_i8028U_ReadAOHex(slot, ch, ref gain, ref aoHex);
        }//End of ReadAOHex

        //pac_i8028U_ReadAO_GainOffset
        public static void ReadGainOffset(int slot, int ch, short gain, ref ushort gVal, ref short oVal)
        {
            // Forwards the gain code by value and the two outputs gVal and oVal by reference.
            NativeMethods.pac_i8028U_ReadAO_GainOffset(slot, ch, gain, ref gVal, ref oVal);
        }//End of ReadGainOffset

        //pac_i8028U_FRAM_WriteByte 
        public static short FRAM_WriteByte(int slot, int block, int address, byte data)
        {
            return NativeMethods.pac_i8028U_FRAM_WriteByte(slot, block, address, data);
        }//End of FRAM_WriteByte

        //pac_i8028U_FRAM_ReadByte
        public static short FRAM_ReadByte(int slot, int block, int address, ref byte data)
        {
            // Returns the native status and leaves the byte in the caller's data variable.
            return NativeMethods.pac_i8028U_FRAM_ReadByte(slot, block, address, ref data);
        }//End of FRAM_ReadByte

        //《用於c#與clr連結時字串的轉換》
        static String AscArr2Str(byte[] b)
        {
            // Convert widens every ASCII byte to two UTF-16 bytes, so all b.Length * 2 bytes are
            // decoded: one char for each input byte.
            return System.Text.Encoding.Unicode.GetString(System.Text.Encoding.Convert(System.Text.Encoding.ASCII,
                          System.Text.Encoding.Unicode, b), 0, b.Length * 2);
        }//End of AscArr2Str

        //《用於c#與clr連結時字串的轉換》
        public static String Arr2Str(Byte[] buffer)
        {
            // Decodes the whole buffer as little-endian UTF-16, two bytes per character: an 8-byte
            // buffer gives 4 characters, and zero bytes are kept as NUL characters. A null buffer
            // throws at buffer.Length before any decoding.
            return new System.Text.UnicodeEncoding().GetString(buffer, 0, buffer.Length);
        }//End of Arr2Str

    }//End of class pac8028U
}//End of namespace pac_i8028UNet
