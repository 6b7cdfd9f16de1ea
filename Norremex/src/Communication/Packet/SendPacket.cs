/*
 * Builds an outgoing frame of six leading bytes (header, checksum, device ID, command, then the
 * payload length low and high) followed by the payload. It then folds an XOR checksum into byte 1.
 * The header, checksum seed and device ID are read from Communicator when the frame is built.
 */
using System;

namespace Norremex.Communication.Packet
{
    class SendPacket
    {
        readonly private byte  Header;
        readonly private byte  Checksum;
        readonly private byte  DeviceID;
        private byte[] packet;
        public  byte[] Packet { get { return packet; } }

        #region Constructor
        /// <summary>
        /// Wraps an already framed array as is: no checksum is computed here and the header fields
        /// stay zero.
        /// </summary>
        public SendPacket(byte[] packet){
            this.packet = packet;
        }

        public SendPacket(Command command, byte[] data) : this(command, data, 0, data.Length) { }

        public SendPacket(Command command, byte[] data, int offset , int count)
	    {
            Header =    Communicator.Header;
            Checksum =  Communicator.Checksum;
            DeviceID =  Communicator.DeviceID;
            this.packet = new byte[count + 6];
            this.packet[0] = Header;
            this.packet[1] = Checksum;
            this.packet[2] = DeviceID;
            this.packet[3] = (byte)command;
            // The length is little-endian, so a count of 300 gives 44 in byte 4 and 1 in byte 5.
            this.packet[4] = (byte)(count % (256));
            this.packet[5] = (byte)(count / (256));
      
            System.Array.Copy(data,offset,this.packet,6,count);
            calChkSum(packet);
	    }
        #endregion

        private static void calChkSum(byte[] packet)
        {
            // Starts from the seed already in byte 1 and XORs every byte from index 2 on, so
            // device ID, command, length and payload all count.
            for (int i = 2; i < packet.Length; i++) { packet[1] ^= packet[i]; }
        }

        public override string ToString()
        {
            string str="";
            // Hex digits are not padded, so a byte of 5 prints as 0x5.
            foreach (byte item in packet) { str += string.Format("0x{0:X}", item) + " "; }
            return (str);
        }



    }
}
