namespace Norremex.Communication
{
    /// <summary>
    /// The mode AskBootState reports, and the target SendReset asks for.
    /// </summary>
    enum BootState
    {
        Boot = 0,
        Application = 1,
        /// <summary>
        /// Reset target that puts the device into boot mode.
        /// </summary>
        BootLoader = Boot,
        /// <summary>
        /// No valid answer; no byte the device sends maps to it.
        /// </summary>
        NULL = -1
    }
}
