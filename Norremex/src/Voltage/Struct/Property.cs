/*
 * Holds one numeric setting as a raw value, together with fixed limits, a default, and a zoom and
 * offset that map it to a display value. Value and UIValue share one stored float. UIValue reads
 * it as (value - offset) / zoom and writes it back as value * zoom + offset. Either setter raises
 * change notices for both names, so bindings on each of them refresh. The setters do not clamp to
 * minValue or maxValue; the UI limit properties only report those bounds in display units.
 */
using System;
using System.ComponentModel;

namespace Norremex.Voltage.Struct
{
    /*******************************************************************/
    /*****                  Voltage(500-3D) Property               *****/
    /*******************************************************************/
    public class Property : INotifyPropertyChanged
    {
        /// <summary>
        /// 값 변경 이벤트
        /// </summary>
        private PropertyChangedEventHandler change;

        /// <summary>
        /// PropertyChange Event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { change += value; }
            remove { change -= value; }
        }

        /// <summary>
        /// Property private field
        /// </summary>
        private float value;

        /// <summary>
        /// Property Default value
        /// </summary>
        public readonly float defaultValue;

        /// <summary>
        /// Property 최소값
        /// </summary>
        public readonly float minValue;

        /// <summary>
        /// Property 최대값
        /// </summary>
        public readonly float maxValue;

        /// <summary>
        /// UI Zoom 값
        /// </summary>
        public readonly float zoom;

        /// <summary>
        /// Value offset
        /// </summary>
        public readonly float offset;

        public Property(float minValue, float maxValue, float defaultValue, float zoom, float offset)
        {
            this.value = defaultValue;

            this.defaultValue = defaultValue;
            this.minValue = minValue;
            this.maxValue = maxValue;
            this.zoom = zoom;
            this.offset = offset;
        }

        public float Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;

                if (change != null)
                {
                    change(this, new PropertyChangedEventArgs("Value"));
                    change(this, new PropertyChangedEventArgs("UIValue"));
                }
            }
        }

        public float UIValue
        {
            get
            {
                // Example: with zoom 10 and offset 0, a stored 250 reads as 25. A zoom of 0 gives
                // an infinite or NaN result.
                return (this.value - offset) / zoom;
            }
            set
            {
                this.value = (value * zoom) + offset;

                if (change != null)
                {
                    change(this, new PropertyChangedEventArgs("Value"));
                    change(this, new PropertyChangedEventArgs("UIValue"));
                }
            }
        }

        public float UIMaxValue
        {
            get
            {
                // A negative zoom reverses the mapping, so the display maximum comes from
                // minValue. For example, min 0, max 100, zoom -2 and offset 0 give UIMaxValue 0
                // and UIMinValue -50.
                return (((zoom >= 0) ? maxValue : minValue) - offset) / zoom;
            }
        }

        public float UIMinValue
        {
            get
            {
                return (((zoom >= 0) ? minValue : maxValue) - offset) / zoom;
            }
        }

        public void Clear()
        {
            // Goes through the Value setter, so listeners are notified for both Value and UIValue.
            this.Value = defaultValue;
        }

        /// <summary>
        /// Compares only the stored values, not the limits, zoom or offset; a null argument gives
        /// false.
        /// </summary>
        public bool Equals(Property p)
        {
            if (p == null)
                return false;

            return this.Value.Equals(p.Value);
        }
    }
}
