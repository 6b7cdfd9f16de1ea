namespace Norremex.Voltage.Struct
{
    /// <summary>
    /// Parameter slots of Informations (0 to ParameterLength - 1). The page names are the same
    /// slots under the names of Page0's controls, which Global finds with Enum.Parse.
    /// </summary>
    public enum Param
    {
        VoltageCorrection_1_16_0,
        FineVoltageCalibration,
        RectifierMode,
        PdRefTemperature,
        ParameterCorrection,
        InternalTemperature,

        Receiver_Type = VoltageCorrection_1_16_0,
        Fail_Safe_Mode = RectifierMode,
        Gain1 = PdRefTemperature,
        Gain2 = ParameterCorrection,
        Gain3 = InternalTemperature
    }
}
