/*
 * Holds one raw register value with a fixed range and default, plus a zoom and offset that give
 * the displayed value as (raw - offset) / zoom. Setting Value notifies both Value and UIValue, and
 * Clear restores the default through the same setter.
 */
using System.ComponentModel;

namespace Norremex.Voltage.Struct
{
    public class RadioProperty : INotifyPropertyChanged
    {
        /// <summary>
        /// Value值
        /// </summary>
        private float value;

        /// <summary>
        /// 預設值
        /// </summary>
        public readonly float defaultValue;

        /// <summary>
        /// 最小值
        /// </summary>
        public readonly float minValue;

        /// <summary>
        /// 最大值
        /// </summary>
        public readonly float maxValue;

        /// <summary>
        /// 顯示比例
        /// </summary>
        public readonly float zoom; //顯示比例

        /// <summary>
        /// 顯示偏移
        /// </summary>
        public readonly float offset;

        /// <summary>
        /// 屬性
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The starting value is the default, so a new entry and a cleared one read the same.
        /// </summary>
        public RadioProperty(
            float minValue, float maxValue,
            float defaultValue, float zoom, float offset)
        {
            value = defaultValue;
            this.defaultValue = defaultValue;
            this.minValue = minValue;
            this.maxValue = maxValue;
            this.zoom = zoom;
            this.offset = offset;
        }

        /// <summary>
        /// Register值
        /// </summary>
        public float Value
        {
            get { return value; }
            set
            {
                // The value is stored as given; minValue and maxValue are not applied here.
                this.value = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Value"));
                    // UIValue is derived from value, so its bindings need their own notification.
                    PropertyChanged(this, new PropertyChangedEventArgs("UIValue"));
                }
            }
        }

        /// <summary>
        /// 顯示數值
        /// </summary>
        public float UIValue
        {
            get
            {
                // 如果值為0會造成計算後為負，因此捨去
                if (value == 0f) return 0f;
                // Rounds half away from zero, then truncates to int. With offset 0 and zoom 2, a
                // raw 5 gives 2.5 and shows as 3, and -5 shows as -3.
                return
                    (int)
                        System.Math.Round((value - offset) / zoom, 0, System.MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// 顯示最大值
        /// </summary>
        public float UIMaxValue
        {
            // A negative zoom swaps the range ends so the display maximum stays the larger number.
            // For example, min -150, zoom -2 and offset 0 give -150 / -2 = 75.
            get { return ((zoom >= 0 ? maxValue : minValue) - offset) / zoom; }
        }

        // ReSharper disable once UnusedMember.Global
        /// <summary>
        /// 顯示最小值
        /// </summary>
        public float UIMinValue
        {
            get { return ((zoom >= 0 ? minValue : maxValue) - offset) / zoom; }
        }

        /// <summary>
        /// 清除Value值
        /// </summary>
        public void Clear()
        {
            Value = defaultValue;
        }

        public bool Equals(Property p)
        {
            if (p == null)
            {
                return false;
            }
            // Compares only the raw values, ignoring range and scaling.
            return (Value.Equals(p.Value));
        }
    }
}
