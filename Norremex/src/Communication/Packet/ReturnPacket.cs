/*
 * Reassembles and checks one reply packet from the device, one byte at a time. A reader feeds each
 * received byte to Add until it returns false, then reads Command and Data. Add checks the header,
 * device ID and command at fixed positions, takes a little-endian 16-bit data length from bytes 4
 * and 5, and checks the running XOR checksum once the last byte arrives.
 */
namespace Norremex.Communication.Packet
{
    internal class ReturnPacket
    {
        private readonly byte Header;
        private readonly byte Checksum;
        private readonly byte DeviceID;
        private readonly Command command;
        /// <summary>
        /// Running XOR over every received byte, starting from the header value, so the header
        /// cancels out as it does in SendPacket. After the final byte it must equal
        /// Communicator.Checksum.
        /// </summary>
        private byte checksum = Communicator.Header;

        private int dataLength;
        private byte[] data;

        private int idx = 0;
        private int packageLength { get { return dataLength + 6; } }

        public Command Command { get { return command; } }
        public byte[] Data { get { return data; } }

        public ReturnPacket(Command command)
        {
            this.command = command;

            Header = Communicator.Header;
            Checksum = Communicator.Checksum;
            DeviceID = Communicator.DeviceID;



        }


        /// <summary>
        /// Returns true while more bytes are expected and false once dataLength + 6 bytes have
        /// arrived and the checksum matches. A wrong header, device ID, command or checksum throws
        /// PacketFormatException. Byte 1 is not checked, but it still enters the checksum.
        /// </summary>
        public bool Add(byte buff)
        {

            checksum ^= buff;

            switch (idx)
            {

                case 0:
                    if (buff != Header)
                        throw new PacketFormatException("Header 錯誤");
                    break;

                case 2:
                    if (buff != DeviceID)
                        throw new PacketFormatException("DeviceID 錯誤");
                    break;

                case 3:
                    if (buff != (byte)command)
                        throw new PacketFormatException("Command 錯誤");
                    break;

                case 4:
                    dataLength += buff;
                    break;

                case 5:
                    // High byte of the length; e.g. bytes 0x10 then 0x01 give 16 + 256 = 272 data
                    // bytes, so the packet is 278 bytes long.
                    dataLength += buff << 8;
                    data = new byte[dataLength];
                    break;

                case 1:
                    break;

                default:
                    data[idx - 6] = buff;
                    break;

            }
            idx++;

            if (idx == packageLength)
            {
                if( checksum != Checksum)
                    throw new PacketFormatException("Checksum 錯誤");

                return false;
            }

            return true;
        }

        public override string ToString()
        {
            string s = "";

            foreach (byte b in data)
                s += string.Format("0x{0:X}", b) + " ";

            return s;



        }

    }


}
