/*
 * Static wrapper around one serial port that sends Modbus frames built by Modbus and collects the
 * raw reply bytes into shared lists. connect must succeed before any read or write, since all of
 * them use the port it creates. write and writeMultiple take the isBusy flag under busyLock, wait
 * 200 ms, send, read an 8-byte reply and pass it to Modbus.Check with 6 or 16. read never touches
 * isBusy and leaves the reply in msg_read for the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;

namespace DEF_01
{
    class Serial
    {
        public static bool connect(string port, string baudRate)
        {
            // Int32.Parse sits outside the try, so a non-numeric baud rate throws to the caller
            // instead of returning false.
            serialPort = new SerialPort(port, Int32.Parse(baudRate));
            // With a 200 ms read timeout, ReadByte throws TimeoutException when the device stops
            // sending, and the read loops below turn that into a false result.
            serialPort.ReadTimeout = 200;
            serialPort.WriteTimeout = 1000;

            try
            {
                serialPort.Open();
            }
            catch
            {
                return false;
            }

            isConnect = true;
            return true;
        }

        public static void disconnect(string port)
        {
            isConnect = false;
            // Any exception from Close is swallowed, including the null reference raised when
            // connect was never called.
            try
            {
                serialPort.Close();
            }
            catch
            {
            }
        }

        public static string[] portList()
        {
            return System.IO.Ports.SerialPort.GetPortNames();
        }
        public static bool write(int address, int index, int value)
        {
            // isWrite is true only while this call waits for the busy flag.
            isWrite = true;
            lock (busyLock)
            {
                // The loop spins while holding the lock, so only one waiting writer checks the
                // flag at a time; isBusy is volatile, so the loop sees it cleared outside the
                // lock.
                while (isBusy) { }
                isBusy = true;
            }
            isWrite = false;
            Thread.Sleep(200);
            // Clamps to the signed 16-bit range: 40000 becomes 32767, and -40000 becomes -32768.
            if (value >= short.MaxValue)
            {
                value = short.MaxValue;
            }
            else if (value <= short.MinValue)
            {
                value = short.MinValue;
            }
            msg_write.Clear();
            byte[] msg = Modbus.Write(address, index, value);
            int i = 0;
            try
            {
                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();
                serialPort.Write(msg, 0, msg.Length);
                // Exactly 8 bytes are read; a shorter reply ends in a TimeoutException.
                while (true)
                {
                    int returnedValue = serialPort.ReadByte();
                    msg_write.Add(returnedValue);
                    i++;
                    if (i == 8) break;
                }
                // isBusy is cleared on every exit path, including both catch blocks; otherwise
                // later writes would spin forever.
                isBusy = false;
                return Modbus.Check(msg_write, 6);
            }
            catch (TimeoutException)
            {
                isBusy = false;
                Console.WriteLine("Write : Time Out");
                return false;
            }
            catch
            {
                isBusy = false;
                Console.WriteLine("Write : Error");
                return false;
            }
        }

        public static bool writeMultiple(int address, int index, List<int> value)
        {
            isWrite = true;
            lock (busyLock)
            {
                while (isBusy) { }
                isBusy = true;
            }
            isWrite = false;
            Thread.Sleep(200);
            msg_write.Clear();
            // Unlike write, this passes the values through without clamping.
            byte[] msg = Modbus.WriteMultiple(address, index, value);
            int i = 0;
            try
            {
                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();
                serialPort.Write(msg, 0, msg.Length);
                while (true)
                {
                    int returnedValue = serialPort.ReadByte();
                    msg_write.Add(returnedValue);
                    i++;
                    if (i == 8) break;
                }
                isBusy = false;
                return Modbus.Check(msg_write, 16);
            }
            catch (TimeoutException)
            {
                isBusy = false;
                Console.WriteLine("Write : Time Out");
                return false;
            }
            catch
            {
                isBusy = false;
                Console.WriteLine("Write : Error");
                return false;
            }
        }

        public static bool read(int address, int length)
        {
            msg_read.Clear();
            byte[] msg = Modbus.Read(address, length);
            int i = 0;
            int byteCount = -1;
            try
            {
                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();
                serialPort.Write(msg, 0, msg.Length);
                // Byte 2 is the data byte count, and the frame ends count+4 bytes in. With a count
                // of 4, bytes 0 to 8 are read, nine in all. Until then byteCount is -1, so the
                // break test waits for index 3, which the loop never reaches before byte 2 sets
                // the count.
                while (true)
                {
                    int returnedValue = serialPort.ReadByte();
                    msg_read.Add(returnedValue);
                    if (i == 2)
                    {
                        byteCount = returnedValue;
                    }
                    else if (i == byteCount + 4)
                    {
                        break;
                    }
                    i++;
                }
                return Modbus.Check(msg_read, 3);
            }
            catch (TimeoutException)
            {
                Console.WriteLine("Read : Time Out");
                return false;
            }
            catch
            {
                Console.WriteLine("Read : Error");
                return false;
            }
        }

        public static volatile bool isBusy = false;
        public static bool isConnect = false;
        public static bool isWrite = false;
        /// <summary>
        /// Both lists are cleared and refilled on each call, so their contents belong to the most
        /// recent read or write.
        /// </summary>
        public static List<int> msg_read = new List<int>();
        public static List<int> msg_write = new List<int>();
        static SerialPort serialPort;
        static object busyLock = new object();
    }
}
