using System;
using System.Globalization;
using System.Windows.Data;
using Norremex.Converters;

namespace Norremex.Converters
{
	/// <summary>
	/// ComparedConverter : 
	/// 比較並轉換數值
	/// </summary>
	public class ComparedConverter : IValueConverter
	{
		private object TrueFor = true, FalseFor = false;
		private int minValue, maxValue;

		/// <summary>
		/// ComparedConverter 建構子
		/// </summary>
		public ComparedConverter (int minValue, object TrueFor, object FalseFor)
			: this (minValue, TrueFor, FalseFor, int.MaxValue)
		{
		}

		/// <summary>
		/// ComparedConverter 建構子
		/// </summary>
		public ComparedConverter (object TrueFor, object FalseFor, int maxValue)
			: this (int.MinValue, TrueFor, FalseFor, maxValue)
		{	
		}
		/// <summary>
		/// ComparedConverter 建構子
		/// </summary>
		public ComparedConverter (int minValue, object TrueFor, object FalseFor, int maxValue)
		{
			this.minValue = minValue;
			this.TrueFor = TrueFor;
			this.FalseFor = FalseFor;
			this.maxValue = maxValue;
		}


		/// <summary>
		/// 比較 value 是否在 minValue~maxValue 之間
		/// </summary>
		/// <param name="value">值</param>
		/// <param name="targetType">轉換Type對象</param>
		/// <param name="parameter">參數</param>
		/// <param name="culture">CultureInfo</param>
		/// <returns>是 : TrueFor (True); 
		/// 不是 : FalseFor (False)</returns>
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			float Number = 0;
			if (value is int)
				Number = (int)value;
			else if (value is float)
				Number = (float)value;
			else {
				Log.ToConsole (LogMsgType.Error, "Norremex.Converters.ComparedConverter: Error values type");
				return FalseFor;
			}
			if (Number >= minValue && Number <= maxValue) {
				return TrueFor;
			} else {
				return FalseFor;
			}
		}

		/// <summary>
		/// 實作IValueConverter介面 在這不動作
		/// </summary>
		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			return 0;
		}
	}
}
