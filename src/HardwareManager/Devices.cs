/*
 * Holds what a parsed settings file yields: DeviceInfoBase records one device model with its
 * settings, and DeviceManager gathers the register addresses of the Timing section. A GPIB device
 * keeps its settings as a bare name-to-text dictionary, while PCI, USB and Ft4232h devices wrap
 * the dictionary in a DeviceContainer subclass whose type tells them apart, so readers check
 * deviceData for both shapes.
 */
using System;
using System.Collections.Generic;

namespace HardwareManager
{
  public enum DeviceModel
  {
    DM_Null,
    GPIB,
    PCI,
    USB,
    Ft4232h,
    UsbDevice
  }

  // A device section's settings, element name to text
  public class DeviceContainer
  {
    public Dictionary<string, string> settings;

    public DeviceContainer(Dictionary<string, string> settings)
    {
      // Keeps the caller's dictionary itself, so later changes to it show through settings.
      this.settings = settings;
    }
  }

  public class PciDeviceContainer : DeviceContainer
  {
    public PciDeviceContainer(Dictionary<string, string> settings) : base(settings)
    {
    }
  }

  public class UsbDeviceContainer : DeviceContainer
  {
    public UsbDeviceContainer(Dictionary<string, string> settings) : base(settings)
    {
    }
  }

  public class Ft4232hDeviceContainer : DeviceContainer
  {
    public Ft4232hDeviceContainer(Dictionary<string, string> settings) : base(settings)
    {
    }
  }

  // The register addresses of the Timing section
  public class DeviceManager
  {
    public List<uint> standardTimingFileAddresses = new List<uint>();

    public void AddStandardTimingFileAddresses(IEnumerable<uint> addresses)
    {
      // Appends without clearing, so a second call adds its addresses after the first ones,
      // duplicates included.
      standardTimingFileAddresses.AddRange(addresses);
    }
  }

  // The device type that DeviceInfo holds in both namespaces: the model and its settings
  public class DeviceInfoBase
  {
    public DeviceModel dm = DeviceModel.DM_Null;
    public object deviceData;

    /// <summary>
    /// The overload is picked from the argument's static type; each overload replaces both dm and
    /// deviceData, so the last call wins.
    /// </summary>
    public void SetDeviceType(Dictionary<string, string> mapping)
    {
      dm = DeviceModel.GPIB;
      deviceData = mapping;
    }

    public void SetDeviceType(PciDeviceContainer container)
    {
      dm = DeviceModel.PCI;
      deviceData = container;
    }

    public void SetDeviceType(UsbDeviceContainer container)
    {
      dm = DeviceModel.USB;
      deviceData = container;
    }

    public void SetDeviceType(Ft4232hDeviceContainer container)
    {
      dm = DeviceModel.Ft4232h;
      deviceData = container;
    }
  }

  public partial class DeviceInfo : DeviceInfoBase
  {
  }
}
