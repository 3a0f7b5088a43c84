/*
 * Checks that Modbus builds request frames byte for byte, CRC included, and that Check accepts a
 * good reply but rejects a wrong function code or an altered CRC.
 */
using System.Collections.Generic;
using Xunit;

namespace DEF_01
{
    public class ModbusTests
    {
        [Fact]
        public void requestFrames()
        {
            // The specification's own example: slave 1, function 6, register 1, value 3.
            Assert.Equal(new byte[] { 0x01, 0x06, 0x00, 0x01, 0x00, 0x03, 0x98, 0x0B }, Modbus.Write(1, 1, 3));
            // -5 is sent as 0xFF 0xFB because only each value's low 16 bits are kept, and two
            // values give byte count 4.
            Assert.Equal(new byte[] { 0x01, 0x10, 0x00, 0x01, 0x00, 0x02, 0x04, 0xFF, 0xFB, 0x00, 0x07, 0x32, 0x44 },
                Modbus.WriteMultiple(1, 1, new List<int> { -5, 7 }));
            Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x03, 0x05, 0xCB }, Modbus.Read(1, 3));
        }

        [Fact]
        public void checkRejectsWrongFunctionAndCorruptedReply()
        {
            List<int> reply = new List<int> { 0x01, 0x06, 0x00, 0x01, 0x00, 0x03, 0x98, 0x0B };
            Assert.True(Modbus.Check(reply, 6));
            Assert.False(Modbus.Check(reply, 16));
            // Altering the CRC's high byte must fail the check.
            reply[7] = 0x0C;
            Assert.False(Modbus.Check(reply, 6));
        }
    }
}
