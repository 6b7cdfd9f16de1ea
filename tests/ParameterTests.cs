/*
 * Covers the Informations slot arrays, the stored-to-display conversions of Property and
 * RadioProperty, the float/byte converters and the backup check in RecoverParameters. Each test
 * builds its own objects, so nothing carries over between them. RecoverParameters is run without a
 * port, so a backup that passes its check shows up as a NullReferenceException.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using Norremex.Communication;
using Norremex.Voltage;
using Norremex.Voltage.Struct;
using Xunit;

namespace Norremex.Tests
{
    public class ParameterTests
    {
        [Fact]
        public void ParametersRoundTripAndWrongLengthIsRefused()
        {
            Informations info = new Informations();
            float[] values = { 3f, 1f, 2f, 60f, 70f, 80f };

            // Six values fill every parameter slot; the later five-value call is refused and
            // leaves these values in place.
            Assert.True(info.SetAllParameterValue(values));
            Assert.Equal(values, info.GetAllParameterValue());
            // Page0's control names reach the same slots.
            Assert.Equal(3f, info.GetParameterValue(Param.Receiver_Type));
            // Fail_Safe_Mode is the RectifierMode slot, index 2, which holds 2f.
            Assert.Equal(2f, info.GetParameterValue(Param.Fail_Safe_Mode));
            Assert.Equal(70f, info.GetParameterValue(Param.Gain2));

            Assert.False(info.SetAllParameterValue(new float[5]));
            Assert.Equal(values, info.GetAllParameterValue());
        }

        [Fact]
        public void RadiosTakeFiveValuesOnly()
        {
            Informations info = new Informations();
            float[] values = { -150f, -50f, 0f, 50f, 150f };

            Assert.True(info.SetAllRadioValue(values));
            // Ale aliases slot 1 and Mode slot 4, so they read -50 and 150.
            Assert.Equal(-50f, info.GetRadioValue(Radio.Ale));
            Assert.Equal(150f, info.GetRadioValue(Radio.Mode));

            // Six values are refused, and slot 0 still reads -150.
            Assert.False(info.SetAllRadioValue(new float[6]));
            Assert.Equal(-150f, info.GetRadioValue(Radio.Thr));
        }

        [Fact]
        public void ClearParametersKeepsRadiosButClearResetsBoth()
        {
            Informations info = new Informations();
            info.SetAllParameterValue(new float[] { 5f, 1f, 2f, 60f, 70f, 80f });
            info.SetAllRadioValue(new float[] { 10f, 20f, 30f, 40f, 50f });

            info.ClearParameters();
            // ClearParameters restores the defaults 0, 0, 1, 100, 100, 100 whatever was stored,
            // while the radio slots keep their values until Clear.
            Assert.Equal(new float[] { 0f, 0f, 1f, 100f, 100f, 100f }, info.GetAllParameterValue());
            Assert.Equal(30f, info.GetRadioValue(Radio.Ele));

            info.Clear();
            Assert.Equal(0f, info.GetRadioValue(Radio.Ele));
        }

        [Fact]
        public void PropertyConvertsBetweenStoredAndDisplayUnits()
        {
            // These numbers fit display = (stored - 10) / 0.1: 15 shows as 50, the range 0..100
            // shows as -100..900, and display 20 stores 20 * 0.1 + 10 = 12.
            Property p = new Property(0f, 100f, 15f, 0.1f, 10f);
            Assert.Equal(50f, p.UIValue, 3);
            Assert.Equal(-100f, p.UIMinValue, 3);
            Assert.Equal(900f, p.UIMaxValue, 3);
            p.UIValue = 20f;
            Assert.Equal(12f, p.Value, 3);

            // A negative factor of -2 maps 0..100 to 0..-50, and UIMinValue still takes the
            // smaller end.
            Property flipped = new Property(0f, 100f, 0f, -2f, 0f);
            Assert.Equal(-50f, flipped.UIMinValue);
            Assert.Equal(0f, flipped.UIMaxValue);
        }

        [Fact]
        public void RadioPropertyRoundsAwayFromZeroAndShowsZeroAsZero()
        {
            // 25 / 10 = 2.5 shows as 3 and -2.5 as -3, so halves round away from zero.
            RadioProperty r = new RadioProperty(-150f, 150f, 0f, 10f, 0f);
            r.Value = 25f;
            Assert.Equal(3f, r.UIValue);
            r.Value = -25f;
            Assert.Equal(-3f, r.UIValue);

            RadioProperty shifted = new RadioProperty(-150f, 150f, 0f, 1f, 10f);
            // With an offset of 10, a stored 0 still shows 0 rather than -10, while 15 shows 15 -
            // 10 = 5.
            Assert.Equal(0f, shifted.UIValue);
            shifted.Value = 15f;
            Assert.Equal(5f, shifted.UIValue);
        }

        [Fact]
        public void FloatsAndBytesConvertBothWays()
        {
            float[] values = { 1.5f, -2.25f, 100f };
            byte[] bytes = Converter.FloatArrayToByteArray(values);

            // Each float takes four bytes, so three floats give 12, and Converter and Parser
            // produce the same bytes.
            Assert.Equal(12, bytes.Length);
            Assert.Equal(bytes, Parser.parseFloatArrayToByteArray(values));
            Assert.Equal(values, Converter.ByteArrayToFloatArray(bytes));
            Assert.Equal(values, Parser.parseByteArrayToFloatArray(bytes));

            byte[] ragged = new byte[10];
            System.Array.Copy(bytes, ragged, 10);
            // Ten bytes hold only two whole floats; the two trailing bytes are dropped.
            Assert.Equal(new[] { 1.5f, -2.25f }, Converter.ByteArrayToFloatArray(ragged));
            Assert.Equal(new[] { 1.5f, -2.25f }, Parser.parseByteArrayToFloatArray(ragged));
        }

        [Fact]
        public void RecoveryChecksTheBackupHashOverItsData()
        {
            // A backup is the data's length, the data, then SHA-1 over the data and 0x46.
            byte[] data = Converter.FloatArrayToByteArray(new float[] { 3f, 1f, 2f, 60f, 70f, 80f });
            // BitConverter.GetBytes(int) gives four length bytes, then the 24 data bytes follow,
            // then the 20-byte SHA-1.
            byte[] backup = BitConverter.GetBytes(data.Length).Concat(data)
                .Concat(SHA1.Create().ComputeHash(data.Concat(new byte[] { 0x46 }).ToArray())).ToArray();
            CommunicationProcess process = new CommunicationProcess(null);

            // There is no port here: a backup that passes the check goes on to the missing Communicator.
            Assert.Throws<NullReferenceException>(() => process.RecoverParameters(backup));
            // Byte 4 is the first data byte, so flipping a bit breaks the hash and
            // RecoverParameters returns false instead of throwing, failing before it uses the
            // Communicator.
            backup[4] ^= 1;
            Assert.False(process.RecoverParameters(backup));
        }
    }
}
