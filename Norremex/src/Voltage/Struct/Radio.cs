namespace Norremex.Voltage.Struct
{
    /// <summary>
    /// Radio (live channel) slots of Informations (0 to RadioLength - 1). The page names are the
    /// same slots under the names of Page0's controls.
    /// </summary>
    public enum Radio
    {
        VoltageCorrection_32_512,
        InputOverVoltageProtection,
        OutputOverVoltageProtection,
        AnalogOvervoltageProtection,
        MaximumInputVoltage,

        Thr = VoltageCorrection_32_512,
        Ale = InputOverVoltageProtection,
        Ele = OutputOverVoltageProtection,
        Rud = AnalogOvervoltageProtection,
        Mode = MaximumInputVoltage
    }
}
