/*
 * Checks SendPacket's framing, then feeds SendPacket output to ReturnPacket as if it were a device
 * reply, so both sides are tested against one byte layout. The malformed cases corrupt one framing
 * byte at a time and expect ReturnPacket to name the field that failed.
 */
using System.Linq;
using Norremex.Communication;
using Norremex.Communication.Packet;
using Xunit;

namespace Norremex.Tests
{
    public class PacketTests
    {
        [Fact]
        public void SendPacketFramesPayloadWithLengthAndChecksum()
        {
            byte[] data = new byte[301];
            for (int i = 0; i < data.Length; i++) data[i] = (byte)(i * 7);

            // Offset 1 and count 300 take data[1] through data[300], so the packet is 6 framing
            // bytes plus 300 payload bytes, 306 in all.
            byte[] packet = new SendPacket(Command.Send_Binary, data, 1, 300).Packet;

            Assert.Equal(306, packet.Length);
            // Bytes 0, 2 and 3 are the header, device ID and command; 300 is 0x012C, so the length
            // goes low byte first as 44 then 1.
            Assert.Equal(new byte[] { 0x3F, 0x3D, (byte)Command.Send_Binary, 44, 1 },
                new[] { packet[0], packet[2], packet[3], packet[4], packet[5] });
            Assert.Equal(data.Skip(1), packet.Skip(6));
            // Byte 1 is the seed 0x4D XORed with every byte after it, so all of them fold back to it.
            Assert.Equal(0x4D, packet.Skip(1).Aggregate((a, b) => (byte)(a ^ b)));
        }

        [Fact]
        public void ReturnPacketReadsReplyByteByByte()
        {
            byte[] data = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
            byte[] reply = new SendPacket(Command.AskParameters, data).Packet;
            ReturnPacket rPacket = new ReturnPacket(Command.AskParameters);

            int fed = 0;
            // Add returns true while it still wants bytes, so the loop stops on the last byte and
            // fed ends equal to the reply length.
            while (rPacket.Add(reply[fed++])) { }

            Assert.Equal(reply.Length, fed);
            Assert.Equal(data, rPacket.Data);

            ReturnPacket empty = new ReturnPacket(Command.Binding);
            byte[] emptyReply = new SendPacket(Command.Binding, new byte[0]).Packet;
            // With no payload the reply is six bytes; the first five leave Add asking for more and
            // the sixth completes it with empty Data.
            for (int i = 0; i < 5; i++) Assert.True(empty.Add(emptyReply[i]));
            Assert.False(empty.Add(emptyReply[5]));
            Assert.Empty(empty.Data);
        }

        /// <summary>
        /// Indexes match the layout checked above: 0 header, 1 checksum, 2 device ID, 3 command.
        /// </summary>
        [Theory]
        [InlineData(0, 0x00, "Header")]
        [InlineData(2, 0x3E, "DeviceID")]
        [InlineData(3, 0xEE, "Command")]
        [InlineData(1, 0x00, "Checksum")]
        public void ReturnPacketRejectsMalformedReply(int index, byte value, string fault)
        {
            byte[] reply = new SendPacket(Command.AskVersion, new byte[] { 5, 6 }).Packet;
            reply[index] = value;
            ReturnPacket rPacket = new ReturnPacket(Command.AskVersion);

            PacketFormatException e = Assert.Throws<PacketFormatException>(() => { foreach (byte b in reply) rPacket.Add(b); });
            Assert.StartsWith(fault + " ", e.Message);
        }
    }
}
