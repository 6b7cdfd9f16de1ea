/*
 * Wraps one serial port for request-reply exchanges with the device and watches for its removal.
 * findSerialDevices uses WMI to pair Plug and Play device names with the current COM port names.
 * The constructors configure the port at 115200 baud and 8 data bits and prepare a WMI
 * deletion-event watcher for the port name. Open starts the port and the watcher together, Close
 * stops both, and setSerialPort closes before retargeting both. CMD sends one command packet and
 * reads the reply byte by byte, retrying up to three times and calling connectionLost when the
 * link fails or every attempt fails.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Management;
using System.Threading;

namespace Norremex.Communication
{

	/// <summary>
	/// Communicator : 
	/// 提供 Comport 的通訊服務
	/// </summary>
	internal class Communicator
	{

		public readonly static byte Header = 0x3F;
		public readonly static byte Checksum = 0x4D;
		public static byte DeviceID = 0x3D;
		public delegate void CommunicatorDelegateDefine ();

		/// <summary>
		/// Invoked by CMD on a port-level exception and after three failed attempts; the owner
		/// supplies it at construction.
		/// </summary>
		public CommunicatorDelegateDefine connectionLost;
		/// <summary>
		/// Created in the constructor but started only by Open and stopped by Close, so removal
		/// events are delivered only between those calls.
		/// </summary>
		private ManagementEventWatcher removal;

		public bool IsOpen {
			get {
				return this.Comport.IsOpen;
			}
		}

		public string PortName {
			get { 
				return this.Comport.PortName;
			}
			set {  
				this.Comport.PortName = value;
			}
		}

		public static SerialDevice[] findSerialDevices ()
		{
			return findSerialDevices ("");
		}

		public static SerialDevice[] findSerialDevices (string deviceID)
		{
			List<SerialDevice> deviceList = new List<SerialDevice> ();
			string[] ports = SerialPort.GetPortNames ();
			ManagementScope scope = new ManagementScope (@"\\.\ROOT\cimv2");
			// Matches only entities whose Name contains "(COM" followed later by ")" and whose
			// DeviceID contains the given text. With an empty filter the pattern becomes '%%', and
			// any DeviceID qualifies.
			ObjectQuery query = new ObjectQuery ("SELECT * FROM Win32_PnPEntity WHERE Name LIKE '%(COM%)' AND DeviceID LIKE '%" + EscapeWql (deviceID) + "%'");
			ManagementObjectSearcher searcher = new ManagementObjectSearcher (scope, query);
			ManagementObjectCollection foundDevices = searcher.Get ();
			if (ports != null && foundDevices != null) {
				foreach (ManagementObject DeviceObject in foundDevices) {
					if (DeviceObject ["Name"] != null) {
						foreach (string port in ports) {
							// Each device is paired with the first port name that appears in
							// parentheses in its Name, so a device yields at most one entry. The
							// closing parenthesis keeps COM1 from matching a name ending in
							// (COM10).
							if (DeviceObject ["Name"].ToString ().Contains ("(" + port + ")")) {
								Log.ToConsole (LogMsgType.Warning, " portName " + DeviceObject ["Name"] + " " + port + " >>  " + DeviceObject ["DeviceID"]);	
								deviceList.Add (new SerialDevice (port, DeviceObject ["Name"].ToString ()));
								break;
							}
						}
					}
				}
			}
			return deviceList.ToArray ();
		}

		private static string EscapeWql (string value)
		{
			if (value == null)
				return "";
			// Backslashes are doubled before quotes are escaped, so the backslash added in front
			// of a quote is not itself doubled; null becomes the empty string.
			return value.Replace ("\\", "\\\\").Replace ("'", "\\'");
		}
							
		/// <summary>
		/// Communicator 建構子
		/// </summary>
		/// <param name="PortName">Comport name</param>
		public Communicator (string PortName, CommunicatorDelegateDefine connectionLost, EventArrivedEventHandler DeviceRemoveEvent) : this(new SerialPort (PortName), connectionLost, DeviceRemoveEvent)
		{

		}

		/// <summary>
		/// The constructor replaces this default instance with the SerialPort it is given.
		/// </summary>
		private SerialPort Comport = new SerialPort ();

		/// <summary>
		/// Communicator 建構子
		/// </summary>
		/// <param name="Comport">SerialPort Object</param>
		/// <param name="connectionLost">Communicator 在發生問題是連接應呼叫的 Method</param>
		public Communicator (SerialPort Comport, CommunicatorDelegateDefine connectionLost, EventArrivedEventHandler DeviceRemoveEvent)
		{
			this.Comport = Comport;
			this.Comport.BaudRate = 115200;
			this.Comport.DataBits = 8;
			this.connectionLost = connectionLost;
			WqlEventQuery q;
			// The deletion query polls every 2 seconds for a removed PnP entity whose Name ends in
			// the port in parentheses, such as "...(COM3)". The port name is read now, so
			// setSerialPort must rebuild the query when the name changes.
			q = new WqlEventQuery (
				"__InstanceDeletionEvent", 
				new TimeSpan (0, 0, 2),
				"TargetInstance ISA 'Win32_PnPEntity' AND TargetInstance.Name LIKE '%(" + EscapeWql (Comport.PortName) + ")'");
			removal = new ManagementEventWatcher (q);
			removal.EventArrived += DeviceRemoveEvent;
		}

		public void setSerialPort (string PortName)
		{
			// Closing first stops the watcher and frees the port, since SerialPort does not allow
			// PortName to change while open. The watcher is not restarted here and resumes only on
			// the next Open.
			Close ();
			this.Comport.PortName = PortName;
			removal.Query = new WqlEventQuery ("__InstanceDeletionEvent", new TimeSpan (0, 0, 2), "TargetInstance ISA 'Win32_PnPEntity' AND TargetInstance.Name LIKE '%(" + EscapeWql (PortName) + ")'");
		}

		/// <summary>
		/// 開啟comport
		/// </summary>
		/// <returns>bool : ok / bool : fail </returns>
		public bool Open ()
		{
			Log.ToConsole (LogMsgType.Normal, "***** 開啟comport *****");
			// An already open port returns false without touching the watcher.
			if (Comport.IsOpen) {
				Log.ToConsole (LogMsgType.Warning, "開啟comport: 早已開啟!!!!");
				return false;
			}
			try {
				Comport.Open ();
				// The watcher starts only after the port has opened, and stale bytes in both
				// buffers are discarded before any command is sent.
				removal.Start ();
				Log.ToConsole (LogMsgType.Normal, "啟用偵測裝置移除事件");
				Comport.DiscardOutBuffer ();
				Comport.DiscardInBuffer ();
				Log.ToConsole (LogMsgType.Normal, "***** 開啟comport完成 *****");
				return true;
			} catch (System.IO.IOException e) {
				Log.ToConsole (LogMsgType.Error, "開啟comport失敗: " + e.Message);
			} catch (System.UnauthorizedAccessException e) {
				Log.ToConsole (LogMsgType.Error, "開啟comport失敗: " + e.Message);
			}
			return false;
		}

		/// <summary>
		/// 關閉comport
		/// </summary>
		public void Close ()
		{
			Log.ToConsole (LogMsgType.Normal, "***** 關閉comport *****");
			try {
				// The watcher is stopped even when the port is already closed, so calling Close on
				// a closed port still stops removal events.
				this.removal.Stop ();
				Log.ToConsole (LogMsgType.Normal, "停用偵測裝置移除事件");
				if (!Comport.IsOpen) {
					Log.ToConsole (LogMsgType.Warning, "關閉comport: 根本沒開啟!!!!");
					return;
				}
				Comport.Close ();
				Log.ToConsole (LogMsgType.Normal, "***** 關閉comport完成 *****");
			} catch (System.IO.IOException e) {
				Log.ToConsole (LogMsgType.Error, "關閉comport失敗: " + e.Message);
			}
		}

		/// <summary>
		/// 發送CMD命令
		/// </summary>
		/// <param name="command">Command 命令</param>
		/// <returns>正常回應 : ReturnPacket.Data
		/// 異常回應 : null</returns>
		public byte[] CMD (Command command)
		{
			return CMD (command, new byte[0]);
		}

		/// <summary>
		/// 發送CMD命令 
		/// </summary>
		/// <param name="command">Command 命令</param>
		/// <param name="tData">發送的資料</param>
		/// <returns>正常回應 : ReturnPacket.Data
		/// 異常回應 : null</returns>
		public byte[] CMD (Command command, byte[] tData)
		{
			return CMD (command, tData, 0, tData.Length);
		}

		/// <summary>
		/// 發送CMD命令 
		/// </summary>
		/// <param name="command">Command 命令</param>
		/// <param name="tData">傳送的資料陣列</param>
		/// <param name="offset">傳送的資料陣列 offset</param>
		/// <param name="count">傳送的資料陣列 count</param>
		/// <returns>正常回應 : ReturnPacket.Data
		/// 異常回應 : null</returns>
		public byte[] CMD (Command command, byte[] tData, int offset, int count)
		{
			// Port-level IOException and InvalidOperationException end the call at once with
			// connectionLost and null. Format errors, timeouts and any other exception are logged,
			// followed by a one-second pause and a new attempt. A device that never answers costs
			// at least three 3 s read timeouts plus three 1 s pauses, about 12 s, before
			// connectionLost runs.
			for (int i = 0; i < 3; i++) {
				try {
					// Buffers are cleared on every attempt so leftover bytes from a failed
					// exchange are not parsed as this reply.
					this.Comport.DiscardOutBuffer ();
					this.Comport.DiscardInBuffer ();
					//傳送命令
					Packet.SendPacket tPacket = new Packet.SendPacket (command, tData, offset, count);
					Log.ToConsole (LogMsgType.Outgoing, "傳送 " + command + " >> " + tPacket);
					SendThroughSerialPort (tPacket);

					Log.ToConsole (LogMsgType.Outgoing, "完成", false);
					//讀取回應
					Packet.ReturnPacket rPacket = ReceiveThroughSerialPort (command);
					Log.ToConsole (LogMsgType.Outgoing, "回應 " + command + " >> " + rPacket);
					Log.ToConsole (LogMsgType.Outgoing, "-------------------------------------------------------------------");
					// Only the reply's Data is returned to the caller.
					return rPacket.Data;
				} catch (System.IO.IOException e) {
					Log.ToConsole (LogMsgType.Error, "傳送詢問: " + command + " 時，返回IOException: " + e.Message);
					connectionLost ();
					return null;
				} catch (System.InvalidOperationException e) {
					Log.ToConsole (LogMsgType.Error, "傳送詢問: " + command + " 時，返回InvalidOperationException: " + e.Message);
					connectionLost ();
					return null;
				} catch (Packet.PacketFormatException e) {
					Log.ToConsole (LogMsgType.Error, "傳送詢問: " + command + " 時，返回PacketFormatException: " + e.Message);
				} catch (TimeoutException e) {
					Log.ToConsole (LogMsgType.Error, "傳送詢問: " + command + " 時，返回TimeoutException: " + e.Message);
				} catch (Exception e) {
					Log.ToConsole (LogMsgType.Error, "傳送詢問: " + command + " 時，返回 Exception: " + e.Message);
				}
				Thread.Sleep (1000);
			}
			connectionLost (); //COMPORT才開啟 但卻無法偵測裝置
			return null;
		}

		private void SendThroughSerialPort (Packet.SendPacket sendPacket)
		{
			this.Comport.ReadTimeout = 700;
			byte[] packet = sendPacket.Packet;
			this.Comport.Write (packet, 0, packet.Length);
		}

		private Packet.ReturnPacket ReceiveThroughSerialPort (Command command)
		{
			// Bytes are fed one at a time to a ReturnPacket built for this command until Add
			// returns false. Each ReadByte may wait up to 3 s, and a timeout there propagates to
			// CMD as TimeoutException.
			this.Comport.ReadTimeout = 3000;
			Packet.ReturnPacket rPacket = new Packet.ReturnPacket (command);
			do {
			} while (rPacket.Add ((byte)this.Comport.ReadByte ()));
			return rPacket;
		}
	}
}	
