/*
 * Stand-in for the licence dongle (USB key) driver that GlobalParams.GetExpiryDateDog asks for the
 * expiry date. The dongle is a device that is not attached here, so every read reports no dongle.
 */
using System;

namespace Dongle
{
    public static class DongleDevice
    {
        /// <summary>
        /// 读取加密狗中的到期日期;没有加密狗时返回false
        /// </summary>
        public static bool ReadExpiryDate(out DateTime expiryDate)
        {
            expiryDate = DateTime.MinValue;
            return false;
        }
    }
}
