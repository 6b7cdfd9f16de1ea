/*
 * Pairs a serial port name with a description and renders both as one text of the form "PortName :
 * Describe".
 */
namespace Norremex.Communication
{
    class SerialDevice
    {
        public string PortName { get; set; }
        public string Describe { get; set; }

        public SerialDevice(string portName, string describe)
        {
            this.PortName = portName;
            this.Describe = describe;
        }

        public override string ToString()
        {
            return PortName + " : " + Describe;
        }
    }
}
