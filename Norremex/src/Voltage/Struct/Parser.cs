using Norremex;
using Norremex.Communication;
using System;
using System.IO.Ports;
using System.Windows.Threading;

namespace Norremex.Voltage.Struct
{
    /// <summary>
    /// Packet Parse를 쉽게 하기 위한 Method 모음
    /// </summary>
    public class Parser
    {
        /// <summary>
        /// 4Byte Byte array를 Float Array로 변경
        /// </summary>
        /// <param name="bData">Float으로 Parsing할 ByteArray(4Byte로 나누어 떨어지는 사이즈)</param>
        /// <returns></returns>
        static public float[] parseByteArrayToFloatArray(byte[] bData)
        {
            // The length is divided by 4 and truncated, so 1 to 3 trailing bytes are ignored. For
            // example, 10 bytes give 2 floats.
            float[] fData = new float[bData.Length / 4];

            // The bytes are copied into unmanaged memory and read back as floats, so they are
            // reinterpreted in this machine's byte order.
            IntPtr ptType = System.Runtime.InteropServices.Marshal.AllocHGlobal(bData.Length);
            System.Runtime.InteropServices.Marshal.Copy(bData, 0, ptType, bData.Length);

            System.Runtime.InteropServices.Marshal.Copy(ptType, fData, 0, fData.Length);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptType);

            return fData;
        }

        /// <summary>
        /// Float Array를 Byte Array로 변경
        /// </summary>
        /// <param name="fData">변환할 Float Array</param>
        /// <returns></returns>
        static public byte[] parseFloatArrayToByteArray(float[] fData)
        {
            // Each float takes 4 bytes, so 3 floats give 12 bytes.
            byte[] bData = new byte[fData.Length * 4];

            IntPtr ptType = System.Runtime.InteropServices.Marshal.AllocHGlobal(bData.Length);
            // The floats are written in this machine's byte order and then read back as raw bytes.
            System.Runtime.InteropServices.Marshal.Copy(fData, 0, ptType, fData.Length);

            System.Runtime.InteropServices.Marshal.Copy(ptType, bData, 0, bData.Length);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptType);

            return bData;
        }
    }
}
