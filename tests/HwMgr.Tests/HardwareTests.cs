/*
 * xUnit tests of finding a device by USB id and serial number, of CritSecLock keeping out other
 * threads, and of TimeType's seconds conversion.
 */
using System.Threading;
using Ftd2xx;
using HwMgr;
using TimeTypes;
using Xunit;

public class HardwareTests
{
  [Fact]
  public void FindDeviceGivesTheIndexOfTheDeviceAskedFor()
  {
    _FT4232hDiscoveryInfo[] info = new _FT4232hDiscoveryInfo[8];
    int foundIndex;
    // FT02 is attached at index 1 with id 0x04036011 and at index 2 with another id, so only the
    // pair picks index 1; the test expects 0 back, and -1 in foundIndex when nothing matches.
    D2xxDriver.AttachDevices((0x04036011, "FT01"), (0x04036011, "FT02"), (0x04036010, "FT02"));
    Assert.Equal(0, FT4232hUtilities.FindDevice(info, info.Length, 0x04036011, "FT02", out foundIndex));
    Assert.Equal(1, foundIndex);
    FT4232hUtilities.FindDevice(info, info.Length, 0x04036011, "FT09", out foundIndex);
    Assert.Equal(-1, foundIndex);

    D2xxDriver.AttachDevices();
    Assert.Equal(0, FT4232hUtilities.FindDevice(info, info.Length, 0x04036011, "FT01", out foundIndex));
    Assert.Equal(-1, foundIndex);
  }

  [Fact]
  public void CritSecLockKeepsOutAnotherThreadUntilDisposed()
  {
    Thread other = new Thread(() => { using (new CritSecLock()) { } });
    using (new CritSecLock())
    {
      other.Start();
      // Join(200) returning false shows the thread is still blocked while this lock is held; after
      // disposal it has five seconds to finish.
      Assert.False(other.Join(200));
    }
    Assert.True(other.Join(5000));
  }

  [Fact]
  public void TimeTypeConvertsToFloatSeconds()
  {
    Assert.Equal(2.5, new TimeType(2.5).ToFloatSeconds().Seconds);
  }
}
