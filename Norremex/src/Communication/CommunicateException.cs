using System;
using System.Runtime.Serialization;

namespace Norremex.Communication
{
    /// <summary>
    /// Voltage 통신 중의 Packet Parse 관련 Exception 사항 출력을 위한 Exception
    /// </summary>
    public class CommunicateException : Exception, ISerializable
    {
        /// <summary>
        /// Used when a packet does not match the expected format.
        /// </summary>
        public CommunicateException()
            : base("Packet IsNot Format.") { }
        public CommunicateException(string message) : base(message) { }
        public CommunicateException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// The serialization constructor lets the exception be rebuilt from SerializationInfo.
        /// </summary>
        protected CommunicateException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
}
