namespace Norremex.Voltage.Struct
{
    /// <summary>
    /// Firmware update progress shown by Update_Page.
    /// </summary>
    public enum UpdateState
    {
        Init,
        Updating,
        Failed,
        Success
    }
}
