/*
 * Runs a firmware update of the connected device from a WPF page. A button click compares the PC
 * software version with the device firmware, asks the user to confirm, and starts UpdatingThread
 * on a new thread. That thread resets the device to its bootloader, waits for the serial port to
 * come back, sends the embedded firmware image in chunks of the size the device reports, resets
 * the device to its application, reconnects and reads the version. It reports each step through
 * the static UpdateInfo, whose UpdateState and StatePercent are bound in the constructor to the
 * page's buttons, messages and progress bar.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.IO;
using Norremex.Voltage.Struct;
using Norremex.Communication;


namespace Norremex.Voltage.Pages
{
    /// <summary>
    /// Update_Page.xaml 的互動邏輯
    /// </summary>
    public partial class Update_Page : Page
    {
        /// <summary>
        /// Static, so every instance of the page shares it; the worker thread writes its properties
        /// while the bindings read them.
        /// </summary>
        public static readonly UpdateInfo UpdateInfo = new UpdateInfo();

        public Update_Page() 
        {
            InitializeComponent();

            // Cleared in each constructor because the static instance would otherwise carry the
            // previous run's state into the new page.
            UpdateInfo.Clear();

            //Dipslay---------------------------------
            Global.setBinding(this.txtFwVersion, TextBlock.TextProperty,
                                        Global.Informations, "FwVersion",
                                        BindingMode.OneWay,
                                        new Norremex.Converters.ToVersionConverter());

            Global.setBinding(this.txtSwVersion, TextBlock.TextProperty,
                                        Global.Informations, "SwVersion",
                                        BindingMode.OneWay,
                                        new Norremex.Converters.ToVersionConverter());

            // Each status control is bound to UpdateState through a converter given one state:
            // btnStart to Init, txtFailed and btnReStart to Failed, txtSuccess and btnFinish to
            // Success.
            Global.setBinding(this.btnStart, TextBlock.VisibilityProperty,
                                        UpdateInfo, "UpdateState",
                                        BindingMode.OneWay, 
                                        new Norremex.Converters.VisibilityConverter(Norremex.Voltage.Struct.UpdateState.Init));
                        
            Global.setBinding(this.txtFailed, TextBlock.VisibilityProperty,
                                        UpdateInfo, "UpdateState",
                                        BindingMode.OneWay, 
                                        new Norremex.Converters.VisibilityConverter(Norremex.Voltage.Struct.UpdateState.Failed));

            Global.setBinding(this.btnReStart, TextBlock.VisibilityProperty,
                                        UpdateInfo, "UpdateState",
                                        BindingMode.OneWay, 
                                        new Norremex.Converters.VisibilityConverter(Norremex.Voltage.Struct.UpdateState.Failed));
        
            Global.setBinding(this.txtSuccess, TextBlock.VisibilityProperty,
                                        UpdateInfo, "UpdateState",
                                        BindingMode.OneWay, 
                                        new Norremex.Converters.VisibilityConverter(Norremex.Voltage.Struct.UpdateState.Success));

            Global.setBinding(this.btnFinish, TextBlock.VisibilityProperty,
                                        UpdateInfo, "UpdateState",
                                        BindingMode.OneWay, 
                                        new Norremex.Converters.VisibilityConverter(Norremex.Voltage.Struct.UpdateState.Success));


            // The progress bar's visibility is tied to the Updating state, with Visible and
            // Collapsed as the converter's two outcomes.
            Global.setBinding(this.barUpdating, UIElement.VisibilityProperty,
                                        UpdateInfo, "UpdateState",
                                        BindingMode.OneWay, 
                                        new Norremex.Converters.TransformConverter(Norremex.Voltage.Struct.UpdateState.Updating,
                                                                                    Visibility.Visible, 
                                                                                    Visibility.Collapsed));

            // StatePercent drives the bar's value; UpdatingThread steps it from 1 up to 100.
            Global.setBinding(this.barUpdating, ProgressBar.ValueProperty,
                                        UpdateInfo, "StatePercent",
                                        BindingMode.OneWay);




            Global.Config.AdditionalFrameVisibility = Visibility.Visible;


        }


        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "AdditionalPage Loaded");

        }


        /// <summary>
        /// Compares SwVersion with FwVersion index by index over the first three entries and
        /// returns 1 if the software is newer, -1 if the firmware is newer, and 0 if they are
        /// equal; e.g. Sw {1,3,1} against Fw {1,4,0} is decided at index 1, where 3 &lt; 4, and
        /// returns -1.
        /// </summary>
        private int VersionCompare()
        {
            
            if (Global.Informations.SwVersion[0] > Global.Informations.FwVersion[0])
            {
                return 1;
            }
            else if (Global.Informations.SwVersion[0] < Global.Informations.FwVersion[0]) 
            {
                return -1;
            }
            else if (Global.Informations.SwVersion[1] > Global.Informations.FwVersion[1])
            {
                return 1;
            }
            else if (Global.Informations.SwVersion[1] < Global.Informations.FwVersion[1]) 
            {
                return -1;
            }
            else if (Global.Informations.SwVersion[2] > Global.Informations.FwVersion[2])
            {
                return 1;
            }
            else if (Global.Informations.SwVersion[2] < Global.Informations.FwVersion[2]) 
            {
                return -1;
            }
            else
            {
                return 0;      
            }

           
        }
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            String title = "警告";
            String text;
            MessageBoxResult Select;

            // Only newer firmware adds this extra confirmation; equal or older firmware goes
            // straight to the second prompt.
            if (VersionCompare() == -1)
            {
                text = "Firmware Version in Gyro is newer than pc interface. You need to download corresponding pc interface. \r\n\r\n Click 「OK」 for update the firmware of Gyro, or click 「Cancel」 to abort.";
                Select = MessageBox.Show(text, title, MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                if (Select == MessageBoxResult.Cancel)
                    return;
            }

            text = "Do not disconnec or close interface when updating, continue?";
            Select = MessageBox.Show(text, title, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (Select == MessageBoxResult.No)
                return;

            // Runs on its own thread so the long sleeps and polls below do not block the UI; the
            // page follows the thread's progress through the UpdateInfo bindings.
            new Thread((new ThreadStart(UpdatingThread))).Start();
        }


        /// <summary>
        /// Each step that fails sets UpdateState to Failed with a message and returns, which leaves
        /// txtFailed and btnReStart showing. Only a run that gets through every step ends in
        /// Success.
        /// </summary>
        public void UpdatingThread()
        {
            UpdateInfo.UpdateState = UpdateState.Updating;

            Uri target = new Uri("/Voltage500_V1.3.1.bin", UriKind.Relative);
            // The firmware image is read from an embedded application resource.
            Stream packageStream = System.Windows.Application.GetResourceStream(target).Stream;


            //-------------------------初始化設備 : 重置到 Bootloader---------------------------------
            int BinSize = (int)packageStream.Length;
            UpdateInfo.StateText = "Iniital Device";

            // SendReset returns a nullable bool; both null and false count as failure.
            bool? resetToBootLoader = Global.commProcess.SendReset(BootState.BootLoader);
            if (resetToBootLoader == null || resetToBootLoader == false)
            {
                UpdateInfo.UpdateState = UpdateState.Failed;
                UpdateInfo.StateText = "Initial Device Failed";

                return ;
            }



            // Walks the bar from 1 to 9 over about 1.6 s while the device restarts into its
            // bootloader.
            UpdateInfo.StatePercent = 1;
            for (int i = 0; i < 8; i++)
            {
                UpdateInfo.StateText += ".";
                Thread.Sleep(200);
                UpdateInfo.StatePercent = i + 2;
            }



            // Polls every 250 ms until comPortExist finds the device and reopens the port, and
            // fails after 240 polls (a minute or more) without it.
            int polls = 0;
            do
            {
                UpdateInfo.StateText += ".";
                Thread.Sleep(250);
                // The bar stays at 10 for the whole wait, however many polls it takes.
                UpdateInfo.StatePercent = 10;
            } while (!comPortExist() && ++polls < 240);
            if (polls == 240)
            {
                UpdateInfo.UpdateState = UpdateState.Failed;
                UpdateInfo.StateText = "Initial Device Failed";
                return;
            }

            UpdateInfo.StatePercent = 11;
            // The binary size is sent first, then the device is asked for its packet size; PakSize
            // is -1 when that request fails.
            UpdateInfo.StateText = "Updating...";

            //-------------------------要求 Chip 燒錄進度最大值---------------------------------
            if (!Global.commProcess.SetBinarySize(BinSize))
            {
                UpdateInfo.UpdateState = UpdateState.Failed;
                UpdateInfo.StateText = "Failed";
                return ;
            }


            UpdateInfo.StatePercent = 12;
            //-------------------------詢問 Chip 封包大小(bytes)---------------------------------
            short PakSize = Global.commProcess.AskPacketSize();
            if (PakSize == -1)
            {
                UpdateInfo.UpdateState = UpdateState.Failed;
                UpdateInfo.StateText = "Failed";
                return;
            }
            
            //-------------------------傳送 Binary---------------------------------
            byte[] packageContent;
            // Logging is switched off for the chunk transfer and switched back on both on the
            // failure path and after the loop.
            Log.LogState = false;
            packageContent = new byte[PakSize];
            // The loop ends once SizeSum reaches BinSize, the length of the resource stream.
            for (int SizeSum = 0; SizeSum < BinSize; )
            {
                // The last read can return fewer than PakSize bytes, and only HasCount bytes are
                // sent, so the stale end of the buffer is never transmitted.
                int HasCount = packageStream.Read(packageContent, 0, PakSize);
                if (!Global.commProcess.SendBinary(packageContent, 0, HasCount))
                {
                    Log.LogState = true;
                    UpdateInfo.UpdateState = UpdateState.Failed;
                    UpdateInfo.StateText = "Update Failed";
                    Thread.Sleep(1000);
                    return;
                }

                SizeSum += HasCount;
                // Maps transfer progress onto 12 to 83 percent; e.g. with BinSize 10000 and
                // SizeSum 5000, 71 * 5000 / 10000 = 35, plus 12 gives 47. Multiplying before
                // dividing keeps integer division from truncating the fraction to 0.
                UpdateInfo.StatePercent = 71 * SizeSum / BinSize + 12;
            }

            Log.LogState = true;

            //-------------------------Rest to Application---------------------------------
            bool? resetToApplication = Global.commProcess.SendReset(BootState.Application);
            if (resetToApplication == null || resetToApplication == false)
            {
                UpdateInfo.UpdateState = UpdateState.Failed;
                UpdateInfo.StateText = "Failed";
                return;
            }

            // Fills 83 to 97 percent over about 1.5 s while the device restarts into its
            // application.
            for (int i = 0; i < 15; i++)
            {
                UpdateInfo.StateText += ".";
                Thread.Sleep(100);
                UpdateInfo.StatePercent = i+83;
            }


            //-------------------------搜尋COM Port---------------------------------
            // As after the reset to bootloader: 300 polls of 200 ms, then Failed.
            polls = 0;
            do
            {
                UpdateInfo.StateText += ".";
                Thread.Sleep(200);
            } while (!comPortExist() && ++polls < 300);
            if (polls == 300)
            {
                UpdateInfo.UpdateState = UpdateState.Failed;
                UpdateInfo.StateText = "Failed";
                return;
            }
            UpdateInfo.StatePercent = 98;
            
           
            //-------------------------取得版本---------------------------------
            Global.commProcess.AskVersion();
            UpdateInfo.StatePercent = 100;


            UpdateInfo.UpdateState = UpdateState.Success;
            UpdateInfo.StateText = "Completed";
            return;
        }

        /// <summary>
        /// Looks for devices matching the hardware ID, points Global.comm at the first one found
        /// and opens it. Returns true only when a device is found and its port opens. Each poll in
        /// UpdatingThread calls it again and logs again.
        /// </summary>
        public Boolean comPortExist()
        {
            Log.ToConsole(LogMsgType.Normal, "開始搜尋 - Update");
            SerialDevice[] devices = Communicator.findSerialDevices(Global.Informations.HardwareID);
            if (devices.Length == 0)
            {
                Log.ToConsole(LogMsgType.Warning, "沒有搜尋到裝置");
                return false;
            }

            Global.comm.setSerialPort(devices[0].PortName);
            if (Global.comm.Open())
                return true;
            else
            {
                Log.ToConsole(LogMsgType.Error, "有裝置卻無法開啟 COM Port");
                return false;
            }
        }


        private void btnFinish_Click(object sender, RoutedEventArgs e)
        {
            // btnFinish is only visible in the Success state, so this runs only after a completed
            // update.
            Global.comm.connectionLost();
        }

    }
}
