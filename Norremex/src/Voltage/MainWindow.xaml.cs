/*
 * Hosts the main and additional pages and drives the device connection cycle with two UI timers
 * and a background search thread. Each one-second search tick starts a thread that looks up the
 * device by HardwareID, opens a Communicator, creates Global.comm and Global.commProcess, and then
 * sets ConnState. The next tick sees ConnState and verifies boot state and firmware on the UI
 * thread. Once the device is verified in application mode and its parameters are read, the search
 * timer stops and a 120 ms timer polls radio values. Startup, Communicator and
 * CommunicationProcess failures and device removal all call loseConnected, which resets state and
 * restarts the search.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Norremex.Communication;

namespace Norremex.Voltage
{
	/// <summary>
	/// MainWindow.xaml 的互動邏輯
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Set true by comPortExist after it opens a port; the next search tick then verifies the
		/// device.
		/// </summary>
		private bool ConnState;
		private DispatcherTimer SearchDeviceTimer, CommunicatorTimer;
		private ThreadStart SearchDeviceThreadStart;
		private Thread SearchDeviceThread;
		private Page[] page = new Page[] {
			new Norremex.Voltage.Pages.MainPage(),
		};
		public MainWindow ()
		{
			this.InitializeComponent ();

			Log.LogState = false;
			Main_Frame.Navigate (page [0]);

			//Additional_Frame的綁定
			Global.setBinding (Additional_Frame, Frame.VisibilityProperty , Global.Config, "AdditionalFrameVisibility" , System.Windows.Data.BindingMode.OneWay);
			Additional_Frame.Content = new Norremex.Voltage.Pages.Additional_Page ();

			this.SearchDeviceTimer = new DispatcherTimer ();
			this.SearchDeviceTimer.Interval = new TimeSpan (0, 0, 0, 0, 1000);
			this.SearchDeviceTimer.Tick += new EventHandler (SearchDeviceTimer_Tick);

			this.SearchDeviceThreadStart = new ThreadStart (comPortExist);
			// Created but not started, so IsAlive is false and the first tick starts a fresh
			// thread.
			this.SearchDeviceThread = new Thread (SearchDeviceThreadStart);

			this.CommunicatorTimer = new DispatcherTimer ();
			// Once connected, radio values are polled every 120 ms, each tick making one AskRadios
			// exchange on the UI thread.
			this.CommunicatorTimer.Interval = new TimeSpan (0, 0, 0, 0, 120);
			this.CommunicatorTimer.Tick += new EventHandler (CommunicatorTimer_Tick);
		}

		private void bdrWindowTitle_MouseLeftButtonDown (object sender, MouseButtonEventArgs e)
		{
			this.DragMove ();
		}

		private void btnClose_Click (object sender, RoutedEventArgs e)
		{
			this.Close ();
		}

		private void btnMaximize_Click (object sender, RoutedEventArgs e)
		{
			this.WindowState = this.WindowState != WindowState.Maximized ? WindowState.Maximized : WindowState.Normal;
		}

		private void btnMinimize_Click (object sender, RoutedEventArgs e)
		{
			this.WindowState = WindowState.Minimized;
		}

		private void Window_ContentRendered (object sender, EventArgs e)
		{
			Log.ToConsole (LogMsgType.Normal, "************* 開始運行 ************* at Window_ContentRendered");
			// Startup goes through the same reset as a lost connection, which also starts the
			// search timer.
			loseConnected ();
		}

		private void Window_Loaded (object sender, RoutedEventArgs e)
		{
			Log.ToConsole (LogMsgType.Normal, "************* 開始運行 ************* at Window_Loaded");
		}

		private delegate void MyDelegate();

		public void SearchDeviceTimer_Tick (object sender, EventArgs e)
		{
			if (this.ConnState) {
				Log.ToConsole (LogMsgType.Incoming, "搜尋到裝置並連接成功");
				// A true result stops searching. A false result drops ConnState and closes the
				// port, so the next tick starts a new search thread.
				if (InformationVerify ()) {
					this.SearchDeviceTimer.Stop ();
				} else {
					this.ConnState = false;
					if (Global.comm != null) {
						Global.comm.Close ();
					}
				}
			} else {
				// A search still running from an earlier tick is left alone rather than started
				// twice. A finished Thread cannot be restarted, so a new one is created each time.
				if (SearchDeviceThread.IsAlive || SearchDeviceThread.ThreadState.Equals (System.Threading.ThreadState.Running)) {
					//上次的搜尋沒有結束
					Log.ToConsole (LogMsgType.Incoming, "上一個時間點的搜尋持續中");
				} else {
					//啟動Thread
					this.SearchDeviceThread = new Thread (SearchDeviceThreadStart);
					this.SearchDeviceThread.Start ();
				}
			}
		}

		public void CommunicatorTimer_Tick (object sender, EventArgs e)
		{
			Global.commProcess.AskRadios ();
		}

		private void SearchStart ()
		{
			if (!this.SearchDeviceTimer.IsEnabled) {
				this.ConnState = false;
				this.SearchDeviceTimer.Start ();
			}
		}

		public void loseConnected ()
		{
			// Polling stops and the port closes before local information is cleared; the search
			// timer is then restarted if it is not already running.
			this.ConnState = false;
			Log.ToConsole (LogMsgType.Normal, "loseConnected");
			if (Global.Config.OnConnected) {
				Global.Config.OnConnected = false;
			}
			this.CommunicatorTimer.Stop ();
			if (Global.comm != null) {
				Global.comm.Close ();
			}


			Global.Config.AdditionalFrameVisibility = System.Windows.Visibility.Collapsed;
			Global.Informations.Clear ();

			if (!this.SearchDeviceTimer.IsEnabled) {
				this.SearchDeviceTimer.Start ();
			}
		}

		public void SearchProcess ()
		{
			Global.Config.SearchingPanelVisibility = System.Windows.Visibility.Visible;
			SearchStart ();
		}

		public bool InformationVerify ()
		{
			BootState state = Global.commProcess.AskBootState ();
			bool? result;
			// In boot mode a reset to application is requested. If the device accepts, SendReset
			// has already closed the port, so false is returned and the search starts over. If it
			// refuses, the firmware version is zeroed, the update view is shown and searching
			// stops.
			if (state == BootState.Boot) {
				// boot
				result = Global.commProcess.SendReset (BootState.Application);
				if (result == null)
					return false;
				if (result == true)
					return false;
				Global.Informations.FwVersion = new int[] {
					0,
					0,
					0
				};
				Norremex.Voltage.Pages.Additional_Page.ShowUpdate ();
				return true;
			} else if (state == BootState.Application) {
				// appl
				result = checkFWVersion ();
				if (result == null)
					return false;
				// A version mismatch shows the update view and ends the search without polling. A
				// matching version still needs a successful parameter read before the connection
				// is marked live.
				if (result == false) {
					Norremex.Voltage.Pages.Additional_Page.ShowUpdate ();
					return true;
				} else {
					if (Global.commProcess.AskParameters ()) {						
						Log.ToConsole(LogMsgType.Error, " *************" + Global.Informations.GetParameterValue(Norremex.Voltage.Struct.Param.Receiver_Type));
						
						Global.Config.OnConnected = true;
						Global.Config.SearchingPanelVisibility = System.Windows.Visibility.Collapsed;
						this.CommunicatorTimer.Start ();
						return true;
					} else {
						return false;
					}
				}
			}
			// Any other boot state, including BootState.NULL from a failed query, counts as not
			// verified.
			return false;
		}

		public bool? checkFWVersion ()
		{
			bool? result;
			result = Global.commProcess.AskVersion ();
			if (result == null)
				return null;
			// All three parts must match element by element; AskVersion has just stored the
			// device's parts in FwVersion.
			if (Global.Informations.SwVersion [0] == Global.Informations.FwVersion [0] &&
			    Global.Informations.SwVersion [1] == Global.Informations.FwVersion [1] &&
			    Global.Informations.SwVersion [2] == Global.Informations.FwVersion [2]) {
				return true;
			} else {
				Log.ToConsole (LogMsgType.Warning, "版本不符");
				return false;
			}
		}

		public void comPortExist ()
		{
			Log.ToConsole (LogMsgType.Normal, "搜尋執行緒啟動");
			Stopwatch sw = new Stopwatch ();
			sw.Reset ();
			sw.Start ();
			// Only the first matching device is used when several are found.
			SerialDevice[] serialDeviceInfo = Communicator.findSerialDevices (Global.Informations.HardwareID);
			sw.Stop ();
			Log.ToConsole (LogMsgType.Warning, "搜尋時間 : " + sw.Elapsed.TotalMilliseconds.ToString ());
			if (serialDeviceInfo.Length == 0) {
				this.ConnState = false;
				Log.ToConsole (LogMsgType.Warning, "沒有搜尋到裝置");
			} else {
				// The removal handler and loseConnected are wired into the new Communicator before
				// it opens.
				Global.comm = new Communicator (serialDeviceInfo [0].PortName, new Communicator.CommunicatorDelegateDefine (loseConnected), DeviceRemove);
				// If the port cannot be opened, ConnState is not set and the next tick searches
				// again.
				if (!Global.comm.Open ()) {
					Log.ToConsole (LogMsgType.Error, "有裝置卻無法開啟 COM Port");
					return;
				}
				// ConnState is set only after Global.commProcess has been assigned for the new
				// Communicator.
				Global.commProcess = new CommunicationProcess (Global.comm, new CommunicationProcess.DelegateDefine (loseConnected));
				this.ConnState = true;
			}
		}

		/// <summary>
		/// Raised by the Communicator's removal watcher when the PnP entity for the open port
		/// disappears; ManagementEventWatcher delivers it on a thread other than the UI thread.
		/// </summary>
		public void DeviceRemove (object sender, EventArrivedEventArgs e)
		{
			Log.ToConsole (LogMsgType.Warning, "偵測到拔除裝置...");
			loseConnected ();
		}
	}
}
