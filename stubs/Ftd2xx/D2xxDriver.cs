// Stand-in for FTDI's D2XX driver, which (like the device) can't be had here: it lists the
// devices attached to it by AttachDevices, none until then, each with its USB id
// (vendor id << 16 | product id) and serial number.
using System.Collections.Generic;

namespace Ftd2xx
{
  public static class D2xxDriver
  {
    private static List<uint> usbIDs = new List<uint>();
    private static List<string> serialNumbers = new List<string>();

    // Replaces the attached devices; no arguments detaches them all
    public static void AttachDevices(params (uint usbID, string serialNumber)[] devices)
    {
      usbIDs.Clear();
      serialNumbers.Clear();
      foreach ((uint usbID, string serialNumber) in devices)
      {
        usbIDs.Add(usbID);
        serialNumbers.Add(serialNumber);
      }
    }

    public static int GetNumberOfDevices()
    {
      return usbIDs.Count;
    }

    public static void GetDeviceInfo(int index, out uint usbID, out string serialNumber)
    {
      usbID = usbIDs[index];
      serialNumber = serialNumbers[index];
    }
  }
}
