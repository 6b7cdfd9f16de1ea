using Norremex.Communication;
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Norremex.Voltage;

namespace Norremex.Communication
{
	namespace Packet
	{
		/// <summary>
		/// PacketFormatException :
		/// 封包例外
		/// </summary>
		/// <seealso cref="System.Exception"/>
		public class PacketFormatException : Exception
		{

			/// <summary>
			/// PacketFormatException 建構子
			/// </summary>
			public PacketFormatException () : 
				base ("Packet IsNot Format.")
			{
			}

			/// <summary>
			/// PacketFormatException 建構子
			/// </summary>
			/// <param name="message">訊息</param>
			public PacketFormatException (string message) : 
				base (message)
			{
			}

			/// <summary>
			/// PacketFormatException 建構子
			/// </summary>
			/// <param name="message">Th訊息</param>
			/// <param name="inner">例外</param>
			public PacketFormatException (string message, Exception inner) : 
				base (message, inner)
			{
			}

			/// <summary>
			/// PacketFormatException 建構子
			/// </summary>
			/// <param name="info">資訊</param>
			/// <param name="context">StreamingContext</param>
			protected PacketFormatException (System.Runtime.Serialization.SerializationInfo info, StreamingContext context) : 
				base (info, context)
			{
			}
		}


	}

}
