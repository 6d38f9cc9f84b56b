/*
 * Runs a request-and-reply exchange with a device on a serial port and exposes it to COM clients.
 * GetData builds a 9600-8N1 port, opens it, sends an ENQ code and expects a single ACK byte back.
 * On ACK it sends DC1 or DC2, depending on mode, reads a reply of fixed length and passes it to
 * StringHandler to cut out the value fields. Opening, writing, reading and closing report failure
 * as short "#1xx" code strings instead of throwing, and GetData puts such a code in slot 3 of its
 * four-element result.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Threading;

namespace FendaTec
{
    /// <summary>
    /// COM clients bind through ICOMReceiver, so they see only GetPortNames and GetData; events
    /// come from ICOMReceiverEvents.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None),
    ComSourceInterfaces(typeof(ICOMReceiverEvents)),
    Guid("6F98B928-3141-4e14-A9CF-EB013CC26CD0")]
    public class COMReceiver : ICOMReceiver
    {
        /// <summary>
        /// Number of bytes the device must send back for each request; ReadData reads exactly this
        /// many.
        /// </summary>
        private const int msglenENQ = 1;
        private const int msglenDC1 = 15;
        private const int msglenDC2 = 37;

        /// <summary>
        /// Error codes returned in place of exceptions; an empty string means the step succeeded.
        /// </summary>
        private const string ERR_OPEN = "#100";
        private const string ERR_CLOSE = "#101";
        private const string ERR_EMPTY = "#102";
        private const string ERR_WRITE = "#103";
        private const string ERR_READ = "#104";
        private const string ERR_LEN = "#105";
        
        /// <summary>
        /// Each control code is kept as the decimal text of its DataString value, and SendData
        /// parses it back into a single character. ACK stays an int so it can be compared with a
        /// received byte code.
        /// </summary>
        private static readonly string ENQ = ((int)DataString.ENQ).ToString();
        private static readonly int ACK = (int)DataString.ACK;
        private static readonly string DC1 = ((int)DataString.DC1).ToString();
        private static readonly string DC2 = ((int)DataString.DC2).ToString();
        
        public string[] GetPortNames()
        {
            return SerialPort.GetPortNames();
        }

        public SerialPort SetSerialPort(string name)
        {
            // Configured but not opened, which OpenPort does later.
            return new SerialPort(name, 9600, Parity.None, 8, StopBits.One);
        }

        public string SendData(string sndmsg, ref SerialPort port)
        {
            string error = "";
            // Drains stale input first, so the reply read next holds only bytes sent after this
            // request.
            ClearReadBuffer(port);
            try
            {
                // A sndmsg that is not numeric makes Convert throw, which is caught and reported
                // as ERR_WRITE.
                string message = Convert.ToChar(Convert.ToInt32(sndmsg)).ToString();
                port.Write(message);
            }
            catch (Exception)
            {
                error = ERR_WRITE;
            }
           
            return error;
            
        }
        public string ReadData(int msglen, SerialPort port)
        {
           string message = "";
           List<int> data = new List<int>();
           try
           {
                // Gives the device 300 ms to answer before the buffer is checked. Fewer than
                // msglen bytes by then gives ERR_LEN, even though ReadTimeout is 1500 ms. Bytes
                // beyond msglen stay buffered until the next ClearReadBuffer.
                Thread.Sleep(300);
                if (port.BytesToRead == 0)
                    message = ERR_READ;
                else
                if (port.BytesToRead >= msglen)
                    message = ReadBuffer(data, port, msglen);
                else message = ERR_LEN;
                
           }
           catch (Exception)
           {
               message = ERR_READ;
           }

               return message;
        }
        public void ClearReadBuffer(SerialPort port)
        {
            while (port.BytesToRead != 0)
                port.ReadByte();
        }
        /// <summary>
        /// Each byte code from 0 to 255 becomes the char with that code, so the string holds one
        /// character per byte. A ReadByte timeout throws here and is caught in ReadData.
        /// </summary>
        public string ReadBuffer(List<int> data, SerialPort port, int msglen)
        {
            string message = "";
            int currbyte = 0;
            for (int i = 0; i < msglen; i++)
            {
                currbyte = port.ReadByte();
                message += Convert.ToChar(currbyte).ToString();
                data.Add(currbyte);
            }
            return message;
        }
        public string OpenPort(SerialPort port, string message)
        {
            try 
            {
                // On success the caller's message comes back unchanged, so an empty string stays
                // empty.
                port.Open();
            }
            catch (Exception)
            {
                message = ERR_OPEN;
            }
            return message; 
        }
        
        public void SetTimeouts(SerialPort port, int read, int write)
        {
            port.ReadTimeout = read;
            port.WriteTimeout = write;
        }

        public string ClosePort(SerialPort port, string message)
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

        public string[] GetData(string portName, bool mode)
        {
            SerialPort port = SetSerialPort(portName);
            SetTimeouts(port, 1500, 1500);
            string message = "";
            string[] data = new string[4];
            message = OpenPort(port, message);
            if (message != ERR_OPEN)
            {
                message = SendData(ENQ, ref port);
                if (message != ERR_READ)
                {
                    data[0] = message = ReadData(msglenENQ, port);
                    if (message != ERR_READ && message != ERR_LEN) 
                        if (Convert.ToInt32(Convert.ToChar(data[0])) == ACK)
                        {
                            // DC1 puts ACK in data[0] and the value in data[1]. DC2 replaces the
                            // whole array with the handler's result, so data[0] then holds a
                            // field, not the ACK.
                            if (mode)
                            {
                                message = SendData(DC1, ref port);
                                message = ReadData(msglenDC1, port);
                                if (message != ERR_READ && message != ERR_LEN)
                                    data[1] = message = StringHandler.DC1Handler(message);
                            }
                            else
                                if (!mode)
                                {
                                    message = SendData(DC2, ref port); 
                                    message = ReadData(msglenDC2, port);
                                    if (message != ERR_READ && message != ERR_LEN)
                                        data = StringHandler.DC2Handler(message);
                                }
                            }
                        else
                        {
                            message = ERR_EMPTY;
                        }
                }
            }
            // Any error code goes into data[3], which the caller reads as the failure slot;
            // otherwise data[3] stays null.
            if (message == ERR_EMPTY || message == ERR_LEN || message == ERR_OPEN || message == ERR_READ || message == ERR_WRITE)
            {
                data[3] = message;
                ClosePort(port, message); 
            }
            else
            {
                message += ClosePort(port, message) + "\n";
                if (message == ERR_CLOSE)
                    data[3] = message; 
            }
            return data;
        }
    }
    /// <summary>
    /// Cuts value fields out of fixed-layout replies by position.
    /// </summary>
    class StringHandler
    {
        public static string DC1Handler(string DC1)
        {
            // Keeps characters 4 to 9 of the reply, then drops characters from the front until no
            // space is left. For example, "  12.5" becomes "12.5".
            DC1 = DC1.Remove(10).Remove(0, 4);
            while (DC1.IndexOf(' ') > -1)
                DC1 = DC1.Remove(0, 1);
            return DC1;
        }
        public static string[] DC2Handler (string DC2)
        {
            string[] data = new string[4];
            // Takes three fields by position: characters 2 to 9, 15 to 20 and 25 to 33 of the
            // 37-character reply. Each is trimmed from the front like DC1. Slot 3 is left null for
            // GetData's error code.
            data[0] = DC2.Remove(10).Remove(0, 2);
            while (data[0].IndexOf(' ') > -1)
                data[0] = data[0].Remove(0, 1);
            data[1] = DC2.Remove(21).Remove(0, 15);
            while (data[1].IndexOf(' ') > -1)
                data[1] = data[1].Remove(0, 1);
            data[2] = DC2.Remove(34).Remove(0, 25);
            while (data[2].IndexOf(' ') > -1)
                data[2] = data[2].Remove(0, 1);
            return data;
        }
    }

    [Guid("ABE2A264-6486-4c9d-A368-BBC14D6DD425")]
    public interface ICOMReceiver
    {
        /// <summary>
        /// DispIds fix the dispatch numbers that late-bound COM callers use for these two methods.
        /// </summary>
        [DispId(1)]
        string[] GetPortNames();

        [DispId(2)]
        string[] GetData(string portName, bool mode);
    }
}
