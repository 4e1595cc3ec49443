using Xunit;
namespace CallaRen.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void CrcVector()
        {
            Assert.Equal(0x31C3, new CRC().Cal_CRC16(System.Text.Encoding.ASCII.GetBytes("123456789")));
        }
    }
}
