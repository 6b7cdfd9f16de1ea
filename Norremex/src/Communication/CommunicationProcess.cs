/*
 * Turns each device request into one Communicator.CMD exchange and interprets the reply. It covers
 * boot-state and version queries, reset, firmware upload sent as a size and then chunks, and
 * reading or writing parameter and radio values through the shared Global.Informations store. Most
 * methods treat a null or wrongly sized reply as a communication error and return null or false
 * without logging. A well-formed reply whose status byte is not 1 is logged as a device-side
 * failure. BackupParameters and RecoverParameters wrap the raw parameter bytes in a
 * length-prefixed, SHA-1-checked blob through the private Encode and Decode pair, so a backup is
 * restored only if it still matches its hash.
 */
namespace Norremex.Communication
{

	using System.Security.Cryptography;
	using System;
	using Norremex.Voltage;
	internal class CommunicationProcess
	{
		public delegate void DelegateDefine();
		/// <summary>
		/// Set only through the two-argument constructor; SendBinary invokes it when a
		/// CommunicateException reaches its catch block.
		/// </summary>
		public DelegateDefine ConnectionLost;

		private Communicator comm;

		/// <summary>
		/// CommunicationProcess 建構子
		/// </summary>
		/// <param name="comm">Communicator Object</param>
		public CommunicationProcess(Communicator comm)
		{
			this.comm = comm;
		}

		public CommunicationProcess(Communicator comm, DelegateDefine ConnectionLost)
		{
			this.comm = comm;
			this.ConnectionLost = ConnectionLost;
		}

		/// <summary>
		/// 確認IHD 在 Boot Mode 或是 Application Mode
		/// </summary>
		/// <returns>0 : Boot Mode
		///          1 : Application Mode
		///          NULL : Error > 繼續測試</returns>
		public BootState AskBootState()
		{

			byte[] returnByte = comm.CMD(Command.AskBootState);
			// Only a reply of exactly one byte is used, and that byte is cast directly to
			// BootState; no reply or any other length yields BootState.NULL.
			if (returnByte == null || returnByte.Length != 1) {
				return BootState.NULL;
			}
			return (BootState)returnByte[0];
		}

		/// <summary>
		/// 確認IHD 韌體版本
		/// </summary>
		/// <returns>true  : ok
		///          false : false 故障
		///          null  : Error > 繼續測試</returns>
		public bool? AskVersion()
		{
			byte[] returnByte = comm.CMD(Command.AskVersion);
			if (returnByte == null || returnByte.Length != 4) {
				return null;
			}
			// The four reply bytes become a three-part version: byte 3 and byte 2 are the first
			// two parts, and bytes 0-1 are read as a 16-bit value in host byte order. For example,
			// the reply 05 00 02 01 on a little-endian machine gives {1, 2, 5}.
			Global.Informations.FwVersion = new int[] {
				returnByte [3],
				returnByte [2],
				BitConverter.ToInt16(returnByte,0)
			};
			return true;

		}

		/// <summary>
		/// 發送並確認Reset狀態
		/// </summary>
		/// <param name="bootState">所要求的BootState</param>
		/// <returns>true  : ok
		///          false : false 故障
		///          null  : Error > 繼續測試</returns>
		public bool? SendReset(BootState bootState)
		{
			byte[] sendByte, returnByte;
			sendByte = new byte[] { (byte)bootState };
			returnByte = comm.CMD(Command.CmdReset, sendByte);
			if (returnByte == null || returnByte.Length != 1) {
				return null;
			} else if (returnByte [0] == 1) {
				// A status byte of 1 means the device accepted the reset. The port is closed here,
				// which also stops the removal watcher, so further CMD calls on this Communicator
				// fail until it is reopened.
				comm.Close();
				return true;
			} else {
				Log.ToConsole(LogMsgType.Error, "Failed for Reset To " + bootState + "; at Norremex.Voltage.CommunicationProcess.SendReset");
				return false;
			}
		}

		/// <summary>
		/// 告知Binary檔大小
		/// </summary>
		/// <param name="size">Binary 大小</param>
		/// <returns>true:  ok
		///          false: false 故障</returns>
		public bool SetBinarySize(int size)
		{
			// The size goes out as the 4-byte BitConverter form of the int. Unlike the query
			// methods, a missing or wrongly sized reply is reported as plain false, not null.
			byte[] returnByte = comm.CMD(Command.Binary_Size, BitConverter.GetBytes(size));
			if (returnByte == null || returnByte.Length != 1) {
				return false;
			} else if (returnByte [0] == 1) {
				return true;
			} else {
				Log.ToConsole(LogMsgType.Error, "Failed to set Binary Size; at Norremex.Voltage.CommunicationProcess.SetBinarySize");
				return false;
			}
		}

		public short AskPacketSize()
		{
			
			byte[] returnByte = comm.CMD(Command.AskPackageSize);
			// -1 marks no reply or a reply that is not exactly two bytes long.
			if (returnByte == null || returnByte.Length != 2) {
				return -1;
			} else {
				return (BitConverter.ToInt16(returnByte, 0));
			}
		}

		public bool SendBinary(byte[] tdata, int offset, int count)
		{
			try {
				byte[] returnByte;
				// Up to three attempts are made for the same chunk. A one-byte reply other than 1
				// resends it, while a missing or wrongly sized reply gives up at once.
				for (int i = 0; i < 3; i++) {
					returnByte = comm.CMD(Command.Send_Binary, tdata, offset, count);
					if (returnByte == null || returnByte.Length != 1) {
						return false;
					} else if (returnByte [0] == 1) {
						return true;
					}
				}
				Log.ToConsole(LogMsgType.Error, "Failed to send firmware birary data; at Norremex.Voltage.CommunicationProcess.SendBinary");
				return false;
			} catch (CommunicateException) {
				// Reports the lost link to the owner before falling through to false.
				this.ConnectionLost();
			}
			return false;
		}

		/// <summary>
		/// 詢問Radio數值
		/// </summary>
		/// <returns>true :  ok
		///          false:  Error > 繼續測試</returns>
		public bool AskRadios()
		{
			// The request payload is two bytes: SourceID, then Page, both taken from
			// Global.Informations.
			byte[] data = comm.CMD(Command.AskRadioFloatValue, new byte[2] { Global.Informations.SourceID, Global.Informations.Page });
			if (data == null) { 
				return false;
			}

			float[] datafloats = Converter.ByteArrayToFloatArray(data); //將數值轉為float[]
			// The reply is accepted only if it converts to exactly RadioLength floats;
			// SetAllRadioValue then applies its own checks, and its result becomes the return
			// value.
			if (datafloats.Length != Global.Informations.RadioLength) { //檢驗Length
				Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + data.Length + " ; at Norremex.Voltage.CommunicationProcess.AskRadios");
				return false;
			}
			return Global.Informations.SetAllRadioValue(datafloats); //檢驗數值
		}

		/// <summary>
		/// Builds the backup blob: a 4-byte length, the source bytes unchanged, then the 20-byte
		/// SHA-1 of the source with one constant byte appended. For an 8-byte source the result is
		/// 4 + 8 + 20 = 32 bytes, with the hash starting at offset 12. Decode recomputes the hash
		/// the same way, so both must append the same trailing byte.
		/// </summary>
		private byte[] Encode(byte[] SourceData)
		{
			byte[] Length = BitConverter.GetBytes(SourceData.Length);
			byte[] SignalCode = new byte[SourceData.Length + 1];
			Array.Copy(SourceData, SignalCode, SourceData.Length);
			SignalCode [SignalCode.Length - 1] = 0x46;
			SHA1 sha1 = new SHA1CryptoServiceProvider();
			byte[] SHA1HashCode = sha1.ComputeHash(SignalCode);
			byte[] EncodedData = new byte[Length.Length + SourceData.Length + SHA1HashCode.Length];
			Array.Copy(Length, 0, EncodedData, 0, 4);
			Array.Copy(SourceData, 0, EncodedData, 4, SourceData.Length);
			Array.Copy(SHA1HashCode, 0, EncodedData, SourceData.Length + 4, SHA1HashCode.Length);
			return EncodedData;
		}

		/// <summary>
		/// Reverses Encode and returns null on any mismatch. That covers a blob shorter than 4
		/// bytes, a stored length below zero or larger than what follows the prefix, trailing bytes
		/// that are not the hash's length, or a hash differing in any byte. In a 32-byte blob whose
		/// prefix says 8, bytes 4-11 are the data and bytes 12-31 are the stored hash.
		/// </summary>
		private byte[] Decode(byte[] EncodedData)
		{
			int length = EncodedData.Length < 4 ? -1 : BitConverter.ToInt32(EncodedData, 0);
			if (length < 0 || length > EncodedData.Length - 4) {
				return null;
			}
			byte[] byteArray = new byte[length];
			Array.Copy(EncodedData, 4, byteArray, 0, length);
			byte[] byteHash = new byte[EncodedData.Length - length - 4];
			Array.Copy(EncodedData, byteArray.Length + 4, byteHash, 0, byteHash.Length);
			byte[] SignalCode = new byte[byteArray.Length + 1];
			Array.Copy(byteArray, SignalCode, byteArray.Length);
			SignalCode [SignalCode.Length - 1] = 0x46;
			SHA1 sha1 = new SHA1CryptoServiceProvider();
			byte[] SHA1HashCode = sha1.ComputeHash(SignalCode);
			if (byteHash.Length != SHA1HashCode.Length) {
				return null;
			}
			for (int i = 0; i < byteHash.Length; i++) {
				if (byteHash [i] != SHA1HashCode [i]) {
					return null;
				}
			}
			return byteArray;
		}

		/// <summary>
		/// 詢問Parameters
		/// </summary>
		/// <returns>true :  ok
		///          false:  Error > 繼續測試</returns>
		public bool AskParameters()
		{
			byte[] returnData;
			returnData = comm.CMD(Command.AskParameters);
			if (returnData == null) {
				return false;
			}
			float[] datafloats = Converter.ByteArrayToFloatArray(returnData); //將數值轉為float[]
			// The length is counted in floats against ParameterLength before SetAllParameterValue
			// applies its own checks.
			if (datafloats.Length != Global.Informations.ParameterLength) { //檢驗Length
				Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + returnData.Length + " ; at Norremex.Voltage.CommunicationProcess.AskParameters");
				return false;
			}

			return Global.Informations.SetAllParameterValue(datafloats); //檢驗數值
		}

		/// <summary>
		/// Update目前Global.Informations 的本機資料至 IHD 
		/// </summary>
		/// <returns>true :  ok
		///          false:  Error > 繼續測試</returns>
		public bool UpdateParameters()
		{
			float[] DataArray;
			byte[] returnByte, sendByte;
			// The whole local parameter set is sent as one payload, in the order
			// GetAllParameterValue returns it.
			DataArray = Global.Informations.GetAllParameterValue();
			sendByte = Converter.FloatArrayToByteArray(DataArray);
			returnByte = comm.CMD(Command.UpdateParameters, sendByte);
			if (returnByte == null) {
				return false;
			}
			// A reply longer than one byte is logged but still judged by its first byte; only an
			// empty reply stops here.
			if (returnByte.Length != 1) {
				Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + returnByte.Length + " ; at Norremex.Voltage.CommunicationProcess.UpdateParameters");
				if (returnByte.Length == 0) {
					return false;
				}
			}
			if (returnByte [0] == 1) {
				return true;
			} else {
				Log.ToConsole(LogMsgType.Error, "Error code = " + returnByte [0] + ". at Norremex.Voltage.CommunicationProcess.UpdateParameters");
				return false;
			}
		}

		public bool UpdateParameter(Voltage.Struct.Param param)
		{
			// The payload is two floats: the parameter's enum number carried as a float, then its
			// current local value.
			float[] DataArray = { (int)param, Global.Informations.GetParameterValue(param) };
			byte[] returnByte = comm.CMD(Command.SingleParameterUpdateWithCheck, Converter.FloatArrayToByteArray(DataArray));
			if (returnByte == null) {
				return false;
			}
			// Unlike UpdateParameters, any reply length other than one is a failure here.
			if (returnByte.Length != 1) {
				Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + returnByte.Length + " ; at Norremex.Voltage.CommunicationProcess.UpdateParameter");
				return false;
			}
			if (returnByte [0] == 1) {
				return true;
			} else {
				Log.ToConsole(LogMsgType.Error, "Error code = " + returnByte [0] + "; at Norremex.Voltage.CommunicationProcess.UpdateParameter");
				return false;
			}
		}


		public bool? sendBinding()
		{
			byte[] returnData = comm.CMD(Command.Binding);
			// Null means no reply or the wrong length, true means the status byte is 1, and any
			// other status is logged and gives false; sendCustomFailSafe follows the same pattern.
			if (returnData == null || returnData.Length != 1) {
				return null;
			} 
			if (returnData [0] == 1) {
				return true;
			} 
			Log.ToConsole(LogMsgType.Error, "Failed To sendBinding ; at Norremex.CommunicationProcess.sendBinding");
			return false;
		}

		public bool? sendCustomFailSafe()
		{
			byte[] returnData = comm.CMD(Command.CustomFailSafe);
			if (returnData == null || returnData.Length != 1) {
				return null;
			} 
			if (returnData [0] == 1)
				return true;
			Log.ToConsole(LogMsgType.Error, "Failed To sendCustomFailSafe ; at Norremex.CommunicationProcess.sendCustomFailSafe");
			return false;
		}


		/// <summary>
		/// 備份Parameters
		/// </summary>
		/// <returns>byte[] EncodedData : ok
		///          null:                  Error > 繼續測試</returns>
		public byte[] BackupParameters()
		{
			// The raw AskParameters reply bytes are backed up, not the parsed floats, so
			// RecoverParameters can send them back unchanged.
			byte[] returnData = comm.CMD(Command.AskParameters);
			if (returnData == null) {
				return null;
			}
			return Encode(returnData);
		}

		/// <summary>
		/// 恢復Parameters
		/// </summary>
		/// <returns>true :  ok
		///          false:  Error > 繼續測試</returns>
		public bool RecoverParameters(byte[] EncodedData)
		{
			byte[] SourceDataArray = Decode(EncodedData);
			if (SourceDataArray == null) {
				return false;
			}
			// The decoded bytes go out as the UpdateParameters payload without any float
			// conversion.
			byte[] returnByte = comm.CMD(Command.UpdateParameters, SourceDataArray);
			if (returnByte == null || returnByte.Length != 1 || returnByte [0] != 1) {
				return false;
			}
			// After the device acknowledges with status 1, the parameters are read back so
			// Global.Informations matches what the device now holds. The result of that read
			// becomes the return value.
			return AskParameters();
		}
	}
}
