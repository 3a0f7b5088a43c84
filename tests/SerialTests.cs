using System.Collections.Generic;
using Xunit;

namespace DEF_01
{
    // Runs against the device stand-in (stubs/with-device.sh). Serial's state is static, so these
    // tests stay in one class, which xunit runs one test at a time.
    public class SerialTests
    {
        const string port = "/tmp/ttyDEF0";

        [Fact]
        public void writeThenReadBack()
        {
            Assert.True(Serial.connect(port, "19200"));
            try
            {
                Assert.True(Serial.write(1, 0, 40000));
                Assert.True(Serial.writeMultiple(1, 1, new List<int> { -5, 7 }));
                Assert.True(Serial.read(1, 3));
                Assert.Equal(new List<int> { 0x7F, 0xFF, 0xFF, 0xFB, 0x00, 0x07 }, Serial.msg_read.GetRange(3, 6));
            }
            finally
            {
                Serial.disconnect(port);
            }
        }

        [Fact]
        public void failuresReturnFalse()
        {
            Assert.False(Serial.connect("/tmp/ttyDEF9", "19200"));
            Assert.True(Serial.connect(port, "19200"));
            Assert.False(Serial.read(2, 3));
            Serial.disconnect(port);
            Assert.False(Serial.read(1, 3));
        }
    }
}
