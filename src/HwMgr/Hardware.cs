/*
 * Lists the devices the D2XX driver reports into a caller-supplied array and picks one out by USB
 * id and serial number. DiscoverDevices returns how many entries it filled, and FindDeviceIndex
 * takes that count as numFound, so discovery must run first over the same array.
 */
using System;
using System.IO;

using Ftd2xx;

namespace HwMgr
{
  public enum Status
  {
  }

  public partial class CritSecLock
  {
    // One critical section, shared by every lock
    private static readonly object criticalSection = new object();
  }

  // What FindDevice looks a device up by
  public struct _FT4232hDiscoveryInfo
  {
    public uint usbID;    // vendor id << 16 | product id
    public string serialNumber;
  }

  public static partial class FT4232hUtilities
  {
    // Fills at most discoveredInfoNumOfElements entries from the D2XX driver's device list
    public static int DiscoverDevices(_FT4232hDiscoveryInfo[] discoveredInfo,
                                      int discoveredInfoNumOfElements)
    {
      // The count is clamped to the caller's limit. With 5 devices and a limit of 3, only entries
      // 0 to 2 are filled. The array must hold at least that many entries.
      int numFound = Math.Min(D2xxDriver.GetNumberOfDevices(), discoveredInfoNumOfElements);
      for (int i = 0; i < numFound; i++)
      {
        D2xxDriver.GetDeviceInfo(i, out discoveredInfo[i].usbID, out discoveredInfo[i].serialNumber);
      }
      return numFound;
    }

    public static int FindDeviceIndex(_FT4232hDiscoveryInfo[] discoveredInfo,
                                      int numFound,
                                      uint usbIDToFind,
                                      string serialnumberToFind)
    {
      for (int i = 0; i < numFound; i++)
      {
        // Both fields must match, and the serial comparison is exact and case-sensitive.
        if (discoveredInfo[i].usbID == usbIDToFind &&
            discoveredInfo[i].serialNumber == serialnumberToFind)
        {
          return i;
        }
      }
      // The result is -1 when nothing matches, including when numFound is 0.
      return -1;
    }
  }
}

internal partial class HwMgrGlobals
{
  private static TextWriter debugStream;
  private static TextWriter savedDebugStream;
}
