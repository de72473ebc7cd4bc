using System;
using System.Globalization;
using System.Windows.Data;

namespace CommonControl.UserClass
{
    /// <summary>
    /// ccSRun 的状态转换：AMState, ReadyState, RunningState, PauseState, PLCError, PCError → SRunEnum
    /// </summary>
    public class BoolMultiConvertEnum : IMultiValueConverter
    {
        public delegate void OnClickEventArgs(SRunEnum sRun);
        public event OnClickEventArgs ccRunStateChange;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool[] b = new bool[6];
            for (int i = 0; i < b.Length && i < values.Length; i++)
                b[i] = values[i] is bool && (bool)values[i];
            SRunEnum state = b[4] || b[5] ? SRunEnum.Error
                : !b[0] ? SRunEnum.Manual
                : b[3] ? SRunEnum.PAUSED
                : b[2] ? SRunEnum.STARTED
                : b[1] ? SRunEnum.Run
                : SRunEnum.SysRun;
            ccRunStateChange?.Invoke(state);
            return state;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// 输送图片：(bool 输送状态, BitmapImage Arrowg, BitmapImage Arroww) → 真时 Arrowg，否则 Arroww
    /// </summary>
    public class BoolMultiConvertImage : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values[0] is bool && (bool)values[0] ? values[1] : values[2];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
