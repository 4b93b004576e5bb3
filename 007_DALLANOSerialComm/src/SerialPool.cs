/*
 * Keeps one SerialSimpleWorker per port name in a static map shared by every pool instance.
 * Register wraps a given or newly built port with a monitor, replacing any earlier worker on that
 * name, and GetSimpleWorker later finds it by the same name.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace DALLANO.SerialComm
{
    public class SerialPool
    {
        /// <summary>
        /// The map has no locking, and its keys use the default case-sensitive string comparison,
        /// so "COM1" and "com1" get separate workers.
        /// </summary>
        private static Dictionary<string, SerialSimpleWorker> SIMPLE_WORKERS = new Dictionary<string, SerialSimpleWorker>();

        public static SerialSimpleWorker GetSimpleWorker(string portName)
        {
            SerialSimpleWorker worker;
            if (SIMPLE_WORKERS.TryGetValue(portName, out worker)) 
                return worker;

            // A name that was never registered gives null.
            return null;
        }

        public SerialPort Register(MessageMonitor monitor, SerialPort port)
        {
            SerialSimpleWorker worker;
            // An existing worker on the same name is closed and unsubscribed first so its port is
            // released before the replacement takes the slot.
            if (SIMPLE_WORKERS.TryGetValue(port.PortName, out worker))
            {
                worker.Close();
                worker.Release();
            }

            SIMPLE_WORKERS[port.PortName] = new SerialSimpleWorker(port, monitor);
            return port;
        }

        public SerialPort Register(MessageMonitor monitor, String portName, Int32 baudRate = 57600, 
            Parity parity = Parity.None, Int32 dataBits = 8, StopBits stopBits = StopBits.One)
        {
            SerialSimpleWorker worker;
            if (SIMPLE_WORKERS.TryGetValue(portName, out worker))
            {
                worker.Close();
                worker.Release();
            }

            // The port is created closed and is opened by the worker on first use; the defaults
            // are 57600 baud, 8 data bits, no parity and one stop bit.
            SerialPort port = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
            SIMPLE_WORKERS[portName] = new SerialSimpleWorker(port, monitor);
            return port;
        }
    }
}
