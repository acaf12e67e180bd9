// Stand-in for FTDI's D2XX driver, which (like the device) can't be had here: it lists the
// devices attached to it by AttachDevices, none until then, each with its USB id
// (vendor id << 16 | product id) and serial number.
using System.Collections.Generic;

namespace Ftd2xx
{
  public static class D2xxDriver
  {
    private static List<(uint usbID, string serialNumber)> devices =
        new List<(uint usbID, string serialNumber)>();

    // Replaces the attached devices; no arguments detaches them all
    public static void AttachDevices(params (uint usbID, string serialNumber)[] attached)
    {
      devices = new List<(uint usbID, string serialNumber)>(attached);
    }

    public static int GetNumberOfDevices()
    {
      return devices.Count;
    }

    public static void GetDeviceInfo(int index, out uint usbID, out string serialNumber)
    {
      (usbID, serialNumber) = devices[index];
    }
  }
}
