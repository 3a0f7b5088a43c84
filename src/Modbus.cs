using System.Collections.Generic;

namespace DEF_01
{
    class Modbus
    {
        public static byte[] Write(int address, int index, int value)
        {
            return frame(new List<int> { address, 6, index >> 8, index, value >> 8, value });
        }

        public static byte[] WriteMultiple(int address, int index, List<int> value)
        {
            List<int> msg = new List<int> { address, 16, index >> 8, index, value.Count >> 8, value.Count, value.Count * 2 };
            foreach (int v in value)
            {
                msg.Add(v >> 8);
                msg.Add(v);
            }
            return frame(msg);
        }

        // Reads length holding registers from register 0.
        public static byte[] Read(int address, int length)
        {
            return frame(new List<int> { address, 3, 0, 0, length >> 8, length });
        }

        // True when the reply carries the expected function code and its last two bytes are the
        // CRC of the bytes before them.
        public static bool Check(List<int> msg, int function)
        {
            byte[] expected = frame(msg.GetRange(0, msg.Count - 2));
            return msg[1] == function
                && expected[expected.Length - 2] == msg[msg.Count - 2]
                && expected[expected.Length - 1] == msg[msg.Count - 1];
        }

        // Keeps the low byte of each value and appends the CRC-16/MODBUS, low byte first.
        static byte[] frame(List<int> msg)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < msg.Count; i++)
            {
                crc ^= msg[i] & 0xFF;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                }
            }
            msg.Add(crc);
            msg.Add(crc >> 8);
            return msg.ConvertAll(b => (byte)b).ToArray();
        }
    }
}
