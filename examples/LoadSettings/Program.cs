/*
 * Parses one settings file through SettingsParser.Parse into a fresh DeviceInfo and DeviceManager,
 * then prints the model, its settings and the Timing addresses; the exit code is 1 when Parse
 * returns false and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;

using HardwareManager;

namespace HwMgr
{
  // Loads a SoftwareSettings file (the one shipped beside this example by default)
  // and prints the device and the standard timing file addresses
  public static class Program
  {
    public static int Main(string[] args)
    {
      string fileName = args.Length > 0
          ? args[0]
          : Path.Combine(AppContext.BaseDirectory, "SoftwareSettings.xml");
      // Inside namespace HwMgr this names HwMgr's DeviceInfo, the type Parse takes, ahead of the
      // HardwareManager one that the using directive brings in.
      DeviceInfo deviceInfo = new DeviceInfo();
      DeviceManager deviceManager = new DeviceManager();

      if (!SettingsParser.Parse(fileName, deviceInfo, deviceManager))
      {
        Console.WriteLine("Could not load " + fileName + ": text inside an unknown element");
        return 1;
      }

      Console.WriteLine("Device model: " + deviceInfo.dm);
      // GPIB stores a bare dictionary in deviceData and the other models store a DeviceContainer;
      // with no device section both checks fail, settings stays null and the loop runs over an
      // empty dictionary.
      Dictionary<string, string> settings = deviceInfo.deviceData as Dictionary<string, string>;
      if (deviceInfo.deviceData is DeviceContainer container)
      {
        settings = container.settings;
      }
      foreach (KeyValuePair<string, string> setting in settings ?? new Dictionary<string, string>())
      {
        Console.WriteLine("  " + setting.Key + " = " + setting.Value);
      }

      Console.Write("Standard timing file addresses:");
      foreach (uint address in deviceManager.standardTimingFileAddresses)
      {
        // X2 pads to at least two hex digits: 8 prints as 0x08 and 0x1A as 0x1A.
        Console.Write(" 0x" + address.ToString("X2"));
      }
      Console.WriteLine();
      return 0;
    }
  }
}
