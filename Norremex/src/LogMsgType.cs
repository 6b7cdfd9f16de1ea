namespace Norremex
{
    /// <summary>
    /// Index into Log's two five-colour tables: 0 blue, 1 green, 2 white/black, 3 yellow/orange,
    /// 4 red.
    /// </summary>
    enum LogMsgType
    {
        Incoming,
        Outgoing,
        Normal,
        Warning,
        Error
    }
}
