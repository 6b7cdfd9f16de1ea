/*
 * Static helpers that turn a byte array into readable hex text and convert between float arrays
 * and their raw 4-byte encodings with BitConverter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace Norremex.Voltage
{
    class Converter
    {
        public static String ByteArrayToHexString(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, ' '));

            return sb.ToString().ToUpper();
        }

        public static byte[] FloatArrayToByteArray(float[] fData)
        {
            byte[] bData = new byte[fData.Length * sizeof(float)];

            for (int i = 0; i < fData.Length; i++)
            {
                // The byte order is whatever BitConverter uses on this machine.
                BitConverter.GetBytes(fData[i]).CopyTo(bData, i * sizeof(float));
            }
            return bData;
        }

        public static float[] ByteArrayToFloatArray(byte[] bData)
        {

            // Integer division drops trailing bytes that do not fill a whole float; e.g. 10 bytes
            // give 2 floats.
            float[] fData = new float[bData.Length / sizeof(float)];
            for (int i = 0; i < fData.Length; i++)
            {
                fData[i] = BitConverter.ToSingle(bData, i * sizeof(float));
            }

            return fData;
        }

  
    }
}
