/*
 * Holds the device settings model: six parameter entries and five radio entries, addressed by
 * casting Param and Radio IDs to array indices, plus a hardware ID and software and firmware
 * versions. Callers read or write single entries by ID, or bulk-load and export whole value arrays
 * whose length must match the array size. Clear and ClearParameters reset entries through each
 * entry's own Clear. On this object only the FwVersion setter raises PropertyChanged.
 */
using System.ComponentModel;
using System.Linq;

namespace Norremex.Voltage.Struct
{
    public class Informations : INotifyPropertyChanged
    {
        /// <summary>
        /// HardwareID
        /// </summary>
        private string hardwareID = "USB\\VID_2A74&PID_4D3D";

        /// <summary>
        /// 軟體版本
        /// </summary>
        private int[] swVersion = { 1, 3, 1 };//Major, Minor, Revised day

        /// <summary>
        /// 韌體版本
        /// </summary>
        private int[] fwVersion = new int[3];

        /// <summary>
        /// 檔案來源ID
        /// </summary>
        public byte SourceID;

        /// <summary>
        /// 所在頁數
        /// </summary>
        public byte Page;

        /// <summary>
        /// Parameter陣列
        /// </summary>
        private readonly Property[] parameters;

        /// <summary>
        /// Register陣列
        /// </summary>
        private readonly RadioProperty[] radios;

        /// <summary>
        /// 屬性
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 無參數
        /// </summary>
        public Informations()
        {
            // Slots whose IDs are not assigned below stay null; every bulk method skips or
            // zero-fills null slots.
            parameters = new Property[ParameterLength];
            parameters[(int)Param.VoltageCorrection_1_16_0] = new Property(0f, 5f, 0f, 1f, 0f);
            parameters[(int)Param.FineVoltageCalibration] = new Property(0f, 1f, 0f, 1f, 0f);
            parameters[(int)Param.RectifierMode] = new Property(1f, 2f, 1f, 1f, 0f);
            parameters[(int)Param.PdRefTemperature] = new Property(50f, 200f, 100f, 1f, 0f);
            parameters[(int)Param.ParameterCorrection] = new Property(50f, 200f, 100f, 1f, 0f);
            parameters[(int)Param.InternalTemperature] = new Property(50f, 200f, 100f, 1f, 0f);
            
            radios = new RadioProperty[RadioLength];
            // All five radio entries share the range -150 to 150, default 0, zoom 1 and offset 0,
            // so their display value equals the rounded raw value.
            radios[(int)Radio.VoltageCorrection_32_512] = new RadioProperty(-150f, 150f, 0f, 1f, 0f);
            radios[(int)Radio.InputOverVoltageProtection] = new RadioProperty(-150f, 150f, 0f, 1f, 0f);
            radios[(int)Radio.OutputOverVoltageProtection] = new RadioProperty(-150f, 150f, 0f, 1f, 0f);
            radios[(int)Radio.AnalogOvervoltageProtection] = new RadioProperty(-150f, 150f, 0f, 1f, 0f);
            radios[(int)Radio.MaximumInputVoltage] = new RadioProperty(-150f, 150f, 0f, 1f, 0f);
        }

        /// <summary>
        /// 取得Value
        /// </summary>
        /// <param name="param">參數ID</param>
        /// <returns>參數值</returns>
        public float GetParameterValue(Param param)
        {
            // Throws if the ID maps to an unassigned slot, unlike the bulk accessors.
            return parameters[(int)param].Value;
        }

        /// <summary>
        /// 設定Value
        /// </summary>
        /// <param name="param">參數ID</param>
        /// <param name="value">Value值</param>
        public void SetParameterValue(Param param, float value)
        {
            parameters[(int)param].Value = value;
        }

        /// <summary>
        /// 取得所有Value
        /// </summary>
        /// <returns>引數值陣列</returns>
        public float[] GetAllParameterValue()
        {
            // Missing entries read as 0, so an array returned here always has the length
            // SetAllParameterValue accepts.
            var output = new float[ParameterLength];
            for (var i = 0; i < ParameterLength; i++)
            {
                if (parameters[i] == null) output[i] = 0;
                else output[i] = parameters[i].Value;
            }

            return output;
        }

        /// <summary>
        /// 設定所有Value
        /// </summary>
        /// <param name="values">引數值陣列</param>
        /// <returns>有無異常</returns>
        public bool SetAllParameterValue(float[] values)
        {
            // A wrong length is logged and rejected before any entry changes, so a partial update
            // never happens.
            if (values.Length != ParameterLength)
            {
                Log.ToConsole(
                    LogMsgType.Error,
                    "Norremex.Voltage.Struct.Information.SetAllParameterValue：資料長度錯誤。");
                return false;
            }

            // Values at indices of null slots are ignored.
            for (var i = 0; i < ParameterLength; i++)
                if (parameters[i] != null)
                    parameters[i].Value = values[i];
            return true;
        }

        /// <summary>
        /// 取得整個參數
        /// </summary>
        /// <param name="param">參數ID</param>
        /// <returns>參數</returns>
        public Property GetParameterProperty(Param param)
        {
            // Returns the entry object itself, so callers can subscribe to its changes or write
            // through it.
            return parameters[(int)param];
        }

        /// <summary>
        /// 取得Register值
        /// </summary>
        /// <param name="radio">Register ID</param>
        /// <returns>Register值</returns>
        public float GetRadioValue(Radio radio)
        {
            return radios[(int)radio].Value;
        }

        /// <summary>
        /// 設定所有Register值
        /// </summary>
        /// <param name="values">Register值陣列</param>
        /// <returns>有無異常</returns>
        public bool SetAllRadioValue(float[] values)
        {
            // Uses the same all-or-nothing length check as SetAllParameterValue.
            if (values.Length != RadioLength)
            {
                Log.ToConsole(
                    LogMsgType.Error,
                    "Norremex.Voltage.Struct.Information.SetAllRadioValue：資料長度錯誤。");
                return false;
            }

            for (var i = 0; i < RadioLength; i++)
                if (radios[i] != null)
                    radios[i].Value = values[i];
            // Reading indices 0 to 4 relies on the check above, since RadioLength is 5.
            Log.ToConsole(LogMsgType.Normal,
                values[0] + " " +
                values[1] + " " +
                values[2] + " " +
                values[3] + " " +
                values[4]);
            return true;
        }

        /// <summary>
        /// 取得整個Register值
        /// </summary>
        /// <param name="radio">Register ID</param>
        /// <returns>Register值</returns>
        public RadioProperty GetRadioProperty(Radio radio)
        {
            // Returns the entry itself; the same objects are also exposed together through Radios.
            return radios[(int)radio];
        }

        /// <summary>
        /// 清除參數
        /// </summary>
        public void ClearParameters()
        {
            // Resets parameter entries only; radio entries keep their values.
            foreach (var parameter in parameters)
                if (parameter != null) parameter.Clear();
        }

        /// <summary>
        /// 清除所有
        /// </summary>
        public void Clear()
        {
            foreach (var parameter in parameters)
                if (parameter != null) parameter.Clear();
            foreach (var radio in radios)
                if (radio != null) radio.Clear();
        }

        /// <summary>
        /// 硬體 ID
        /// </summary>
        public string HardwareID { get { return hardwareID; } }

        /// <summary>
        /// 軟體版本
        /// </summary>
        public int[] SwVersion { get { return swVersion; } set { swVersion = value; } }

        /// <summary>
        /// 韌體版本
        /// </summary>
        public int[] FwVersion
        {
            get { return fwVersion; }
            set
            {
                fwVersion = value;
                // Listeners are notified only when the whole array is replaced; writing into an
                // element of the returned array raises nothing.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("FwVersion"));
            }
        }

        /// <summary>
        /// 參數長度
        /// </summary>
        public int ParameterLength { get { return 6; } }

        /// <summary>
        /// 無線長度
        /// </summary>
        public int RadioLength { get { return 5; } }

        /// <summary>
        /// 無線陣列
        /// </summary>
        public RadioProperty[] Radios { get { return radios; } }

        /// <summary>
        /// Compares parameter values only, element by element. Radio values and versions are
        /// ignored, and an unassigned slot matches a slot holding 0.
        /// </summary>
        public bool Equals(Informations p)
        {
            if (p == null)
            {
                return false;
            }

            return (GetAllParameterValue().SequenceEqual(p.GetAllParameterValue()));
        }
    }
}
