/*
 * Talks to a scale over a serial port and returns its reading as four strings. GetData opens a
 * 9600 8N1 port and sends the enquire code. It reads a one-byte reply, and only if that is the
 * acknowledge code sends DC1 or DC2. It then passes the fixed-length reply to StringHandler.
 * Helpers report failures as "#1xx" codes rather than throwing, and GetData checks these before
 * each next step.
 */
using System;
using System.IO.Ports;
using System.Windows;

namespace ER_JR_Test
{
    class ScaleException : System.ApplicationException
    {
        public ScaleException()
        {

        }
    }
    class Sender
    {
        /// <summary>
        /// Control codes are kept as decimal text; SendData parses them back and sends the single
        /// character with that code, so "5" becomes character 5.
        /// </summary>
        private static readonly string ENQ = 5.ToString();  //Enquire
        private static readonly int ACK = 6;  //ACKnowledge
        private static readonly string DC1 = 17.ToString(); //DeviceControl1
        private static readonly string DC2 = 18.ToString(); //DeviceControl2
        // Message lengths
        private const int msglenENQ = 1;
        /// <summary>
        /// Reply lengths in bytes; StringHandler cuts fixed positions from these replies, so DC1
        /// replies must reach index 9 and DC2 replies index 33.
        /// </summary>
        private const int msglenDC1 = 15;
        private const int msglenDC2 = 37;
        // String indicators for app-error types
        private const string ERR_OPEN = "#100";
        private const string ERR_CLOSE = "#101";
        private const string ERR_EMPTY = "#102";
        private const string ERR_WRITE = "#103";
        private const string ERR_READ = "#104";
        private const string ERR_LEN = "#105";

        public static string[] GetPortNames()
        {
            return SerialPort.GetPortNames();
        }
        public static SerialPort SetSerialPort(string name)
        {
            return new SerialPort(name, 9600, Parity.None, 8, StopBits.One);
        }
        /// <summary>
        /// Empties the receive buffer first so that the next ReadData sees only the reply to this
        /// message; returns an empty string on success, or ERR_WRITE if parsing or writing throws.
        /// </summary>
        public static string SendData(string sndmsg, ref SerialPort port)
        {
            string send_error = "";
            ClearReadBuffer(port);
            try
            {
                string cursymb = Convert.ToChar(Convert.ToInt32(sndmsg)).ToString();
                port.Write(cursymb);
            }
            catch (Exception)
            {
                send_error = ERR_WRITE;
            }
            return send_error;
        }
        /// <summary>
        /// Waits 300 ms, then reads only if at least msglen bytes are waiting: none gives ERR_READ,
        /// too few gives ERR_LEN. On success it returns the reply itself, so callers tell replies
        /// from errors by comparing against the codes.
        /// </summary>
        public static string ReadData(int msglen, SerialPort port)
        {
            string read_error = "";
            var data = new System.Collections.Generic.List<int>();
            try
            {
                System.Threading.Thread.Sleep(300);
                if (port.BytesToRead == 0)
                    read_error = ERR_READ;
                else if (port.BytesToRead >= msglen)
                    read_error = ReadBuffer(data, port, msglen);
                else
                    read_error = ERR_LEN;
            }
            catch (Exception)
            {
                read_error = ERR_READ;
            }
            return read_error;
        }
        public static void ClearReadBuffer(SerialPort port)
        {
            while (port.BytesToRead != 0)
                port.ReadByte();
        }
        /// <summary>
        /// Reads exactly msglen bytes, one character per byte; a byte not arriving within the
        /// port's ReadTimeout throws, which ReadData turns into ERR_READ.
        /// </summary>
        public static string ReadBuffer(System.Collections.Generic.List<int> data, SerialPort port, int msglen)
        {
            string recvstr = "";
            int currbyte = 0;
            for (int i = 0; i < msglen; i++)
            {
                currbyte = port.ReadByte();
                recvstr += Convert.ToChar(currbyte).ToString();
                data.Add(currbyte);
            }
            return recvstr;
        }
        /// <summary>
        /// Returns the message unchanged when opening succeeds, or ERR_OPEN on failure; ClosePort
        /// follows the same pattern with ERR_CLOSE.
        /// </summary>
        public static string OpenPort(SerialPort port, string message)
        {
            try
            {
                port.Open();
            }
            catch (Exception)
            {
                message = ERR_OPEN;
            }
            return message;
        }
        public static void SetTimeouts(SerialPort port, int read, int write)
        {

            port.ReadTimeout = read;
            port.WriteTimeout = write;
        }
        public static string ClosePort(SerialPort port, string message)
        {
            try
            {
                port.Close();
            }
            catch (Exception)
            {
                message = ERR_CLOSE;
            }
            return message;
        }
        public static string[] GetData(string portName, bool? mode)
        {
                var serialPort = SetSerialPort(portName);
                SetTimeouts(serialPort, 1500, 1500);
                string recvstr = "";

                string[] ScaleData = new string[4];

                recvstr = OpenPort(serialPort, recvstr);
                if (recvstr != ERR_OPEN)
                {
                    recvstr = SendData(ENQ, ref serialPort);
                    if (recvstr != ERR_READ)
                    {
                        // The reply is exactly one character here, which Convert.ToChar(string) in
                        // the acknowledge test requires.
                        ScaleData[0] = recvstr = ReadData(msglenENQ, serialPort);
                        if (recvstr != ERR_READ && recvstr != ERR_LEN)
                        {
                            if (Convert.ToInt32(Convert.ToChar(ScaleData[0])) == ACK)
                            {
                                // mode comes from a nullable checkbox: true requests DC1 and puts
                                // only the weight in slot 1, slot 0 keeping the acknowledge
                                // character; false requests DC2 and replaces the whole array; null
                                // sends nothing more.
                                if (mode == true)
                                {
                                    recvstr = SendData(DC1, ref serialPort);
                                    recvstr = ReadData(msglenDC1, serialPort);
                                    if (recvstr != ERR_READ && recvstr != ERR_LEN)
                                        ScaleData[1] = recvstr = StringHandler.DC1Handler(recvstr);
                                }
                                else if (mode == false)
                                {
                                    recvstr = SendData(DC2, ref serialPort);
                                    recvstr = ReadData(msglenDC2, serialPort);
                                    if (recvstr != ERR_READ && recvstr != ERR_LEN)
                                        ScaleData = StringHandler.DC2Handler(recvstr);
                                }
                            }
                            else
                            {
                                recvstr = ERR_EMPTY;
                            }
                        }
                    }
                }
                // An error code left in recvstr goes into slot 3, the result slot, and the port is
                // closed with the close result discarded.
                if (recvstr == ERR_EMPTY || recvstr == ERR_LEN || recvstr == ERR_OPEN || recvstr == ERR_READ || recvstr == ERR_WRITE)
                {
                    ScaleData[3] = recvstr;
                    ClosePort(serialPort, recvstr);
                }
                else
                {
                    recvstr = recvstr + ClosePort(serialPort, recvstr) + "\n";
                    if (recvstr == ERR_CLOSE)
                        ScaleData[3] = recvstr;
                }
            return ScaleData;
        }
    }
}
