using System.Windows;

namespace Voltage
{
    /// <summary>
    /// Has no members; all behaviour comes from the base Application class.
    /// </summary>
    public partial class App : Application
    {
    }
}
