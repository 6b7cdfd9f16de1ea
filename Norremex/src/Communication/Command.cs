namespace Norremex.Communication
{
    /// <summary>
    /// Device commands. Each goes on the wire as one byte ((byte)command).
    /// </summary>
    enum Command : byte
    {
        AskBootState,
        AskVersion,
        CmdReset,
        Binary_Size,
        AskPackageSize,
        Send_Binary,
        AskRadioFloatValue,
        AskParameters,
        UpdateParameters,
        SingleParameterUpdateWithCheck,
        Binding,
        CustomFailSafe
    }
}
