/*
 * Reads a whole binary file into memory and reads or writes 32-bit little-endian floats inside it,
 * shown as text. The constructor sets the path. ReadBinaryFile must run before any value is read
 * or set, and WriteBinaryFile writes the edited bytes back to the same path. Each value's position
 * is the sum of a per-character block offset from GetCharacterOffset, a body-part offset and an
 * XYZ offset. The float conversions copy or reinterpret raw bits and do not depend on the
 * machine's byte order.
 */
using System;
using System.IO;
using System.Linq;

namespace SKSV_Body_Scales
{
    public class BinFile
    {
        /// <summary>
        /// The constructor always replaces this value, so it only matters if the field is read
        /// before SetBinaryFilePath runs.
        /// </summary>
        public String filePath = Directory.GetCurrentDirectory();
        /// <summary>
        /// Null until ReadBinaryFile runs, so the get and set methods throw if they are called
        /// first.
        /// </summary>
        public byte[] fileDataBytes;

        public BinFile(string filePath)
        {
            this.SetBinaryFilePath(filePath);
        }

        public void SetBinaryFilePath(String filePath)
        {
            // The two parts are joined with no separator, so the argument must start with one; for
            // example "\\data.bin" gives the working directory plus "\\data.bin".
            this.filePath = Directory.GetCurrentDirectory() + filePath;
        }

        public void ReadBinaryFile()
        {
            FileStream fileStream = File.OpenRead(this.filePath);
            this.fileDataBytes = new byte[fileStream.Length];
            fileStream.Read(this.fileDataBytes, 0, (int)fileStream.Length);
            fileStream.Close();
            fileStream.Dispose();
        }

        public void WriteBinaryFile()
        {
            FileStream fileStream = File.OpenWrite(this.filePath);

            fileStream.Write(this.fileDataBytes, 0, this.fileDataBytes.Length);
            fileStream.Close();
            fileStream.Dispose();
        }

        /// <summary>
        /// Matches exact, case-sensitive names, including "Suzune/Rin" as one entry. Blocks are
        /// 0x180 bytes apart, for example 0x1C4 - 0x44 = 0x180. Any name not listed returns 0.
        /// </summary>
        public static int GetCharacterOffset(string cha)
        {
            int addr = 0x00;
            switch(cha)
            {
                case "Asuka":
                    addr = 0x44;
                    break;
                case "Ikagura":
                    addr = 0x1C4;
                    break;
                case "Katsuragi":
                    addr = 0x344;
                    break;
                case "Yagyu":
                    addr = 0x4C4;
                    break;
                case "Hibari":
                    addr = 0x644;
                    break;
                case "Homura":
                    addr = 0x7C4;
                    break;
                case "Yomi":
                    addr = 0x944;
                    break;
                case "Hikage":
                    addr = 0xAC4;
                    break;
                case "Mirai":
                    addr = 0xC44;
                    break;
                case "Haruka":
                    addr = 0xDC4;
                    break;
                case "Yumi":
                    addr = 0xF44;
                    break;
                case "Murakumi":
                    addr = 0x10C4;
                    break;
                case "Yozakura":
                    addr = 0x1244;
                    break;
                case "Shiki":
                    addr = 0x13C4;
                    break;
                case "Minori":
                    addr = 0x1544;
                    break;
                case "Miyabi":
                    addr = 0x16C4;
                    break;
                case "Murasaki":
                    addr = 0x1844;
                    break;
                case "Imu":
                    addr = 0x19C4;
                    break;
                case "Ryoubi":
                    addr = 0x1B44;
                    break;
                case "Ryouna":
                    addr = 0x1CC4;
                    break;
                case "Jasmine":
                    addr = 0x1E44;
                    break;
                case "Ryouki":
                    addr = 0x1FC4;
                    break;
                case "Renka":
                    addr = 0x2144;
                    break;
                case "Hanabi":
                    addr = 0x22C4;
                    break;
                case "Kafuru":
                    addr = 0x2444;
                    break;
                case "Daidoji":
                    addr = 0x25C4;
                    break;
                case "Suzune/Rin":
                    addr = 0x2744;
                    break;
                case "Sayuri":
                    addr = 0x28C4;
                    break;
                case "Ayame":
                    addr = 0x2A44;
                    break;
                case "Ayane":
                    addr = 0x2BC4;
                    break;
                case "SunCe":
                    addr = 0x2D44;
                    break;
                case "LuBu":
                    addr = 0x2EC4;
                    break;
                case "GuanYu":
                    addr = 0x3044;
                    break;
                case "Naraku":
                    addr = 0x31C4;
                    break;
                case "Kagura":
                    addr = 0x3344;
                    break;
            }
            return addr;
        }

        /// <summary>
        /// Reads four bytes at the summed offset and turns them into a float using the current
        /// culture's format. For example, bytes 00 00 80 3F form 0x3F800000, which is 1.0 and
        /// returns "1". An offset within three bytes of the end throws IndexOutOfRangeException.
        /// </summary>
        public string GetStringValue(int character, int bodyPart, int XYZOffset)
        {

            byte[] StringBytes = new byte[4];
            int offset = (character + bodyPart + XYZOffset);
            for (int i = 0; i < 4; i++)
            {
                StringBytes[i] = fileDataBytes[offset + i];
            }

            return ToSingle(StringBytes, 0).ToString();
        }

        /// <summary>
        /// Convert.ToSingle parses using the current culture and throws FormatException on text
        /// that is not a number. The bytes are stored low byte first, which is the order
        /// GetStringValue reads, so the two methods round-trip.
        /// </summary>
        public void SetStringValue(string value, int character, int bodyPart, int XYZOffset)
        {
            int offset = (character + bodyPart + XYZOffset);

            byte[] valueBytes = GetBytes(Convert.ToSingle(value));

            for (int i = 0; i < 4; i++)
            {
                fileDataBytes[offset + i] = valueBytes[i];
            }
        }

        /// <summary>
        /// Splits the value into bytes with the least significant byte first, whatever byte order
        /// the machine uses.
        /// </summary>
        private static Byte[] GetBytes(UInt32 value)
        {
            Byte[] bytes = new Byte[4];

            bytes[0] = (Byte)(value & 0xFFu);
            bytes[1] = (Byte)((value >> 8) & 0xFFu);
            bytes[2] = (Byte)((value >> 16) & 0xFFu);
            bytes[3] = (Byte)((value >> 24) & 0xFFu);

            return bytes;
        }

        private enum ByteOrder { LittleEndian, BigEndian, };

        /// <summary>
        /// Returns a new reversed copy and leaves the input unchanged.
        /// </summary>
        private static byte[] InverseBytes(byte[] bytes)
        {
            byte[] temp = new byte[bytes.Length];

            for (int i = 0; i < bytes.Length; i++)
            {
                temp[i] = bytes[bytes.Length - (i + 1)];
            }
            return temp;
        }

        private static UInt32 ToUInt32(Byte[] value, int index)
        {
            // The bytes are widened to int before shifting. A high byte of 0x80 or more makes the
            // int negative, but casting it to UInt32 keeps the same bits.
            return (UInt32)(value[index] | value[index + 1] << 8 | value[index + 2] << 16 | value[index + 3] << 24);
        }

        private static unsafe Single ToSingle(Byte[] value, int index)
        {
            UInt32 num = ToUInt32(value, index);

            // Reinterprets the integer's bits as an IEEE single rather than converting the number,
            // so 0x3F800000 becomes 1.0, not 1065353216.
            return *(Single*)&num;
        }

        private static byte[] GetBytes(float value, ByteOrder order)
        {
            byte[] Bytes = GetBytes(value);

            // Reversing gives big-endian order because the bytes start least significant first.
            if (order != ByteOrder.LittleEndian)
            {
                Array.Reverse(Bytes);
            }

            return Bytes;
        }

        private static unsafe Byte[] GetBytes(Single value)
        {
            // Takes the float's raw bits as a UInt32 so the integer overload can split them into
            // bytes.
            return GetBytes(*(UInt32*)&value);
        }

        private unsafe bool IsLittleEndian
        {
            get
            {
                int i = 1;
                // A char covers the first two bytes of the int. They equal 1 only when the low
                // byte is stored first, which means the machine is little-endian.
                char* ptr = (char*)&i;
                return *ptr == 1;
            }
        }
    }
}
