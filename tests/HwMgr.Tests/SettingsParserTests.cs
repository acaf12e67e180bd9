/*
 * xUnit tests that write a SoftwareSettings body to a temporary file, parse it with
 * HwMgr.SettingsParser and check the DeviceInfo and DeviceManager held in the fields. xUnit makes
 * a new instance for each test, so each test starts from fresh objects, though a test that loads
 * twice reuses them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HardwareManager;
using Xunit;
using DeviceInfo = HwMgr.DeviceInfo;

public class SettingsParserTests
{
  private readonly DeviceInfo deviceInfo = new DeviceInfo();
  private readonly DeviceManager deviceManager = new DeviceManager();

  private bool Load(string body)
  {
    string fileName = Path.GetTempFileName();
    // Wraps the body in the SoftwareSettings root; the finally deletes the file even when Parse
    // throws.
    File.WriteAllText(fileName, "<SoftwareSettings>" + body + "</SoftwareSettings>");
    try
    {
      return HwMgr.SettingsParser.Parse(fileName, deviceInfo, deviceManager);
    }
    finally
    {
      File.Delete(fileName);
    }
  }

  private static string Addresses(params string[] addrs)
  {
    string body = "";
    foreach (string addr in addrs)
    {
      // Each Address holds its addr and a Sensors element with one SignalName.
      body += "<Address><addr>" + addr + "</addr>" +
              "<Sensors><SignalName>RfSourceSel</SignalName></Sensors></Address>";
    }
    return "<Addresses>" + body + "</Addresses>";
  }

  [Fact]
  public void TimingGivesDeviceManagerItsAddressesAscending()
  {
    // Addresses appear in file order 0x1A, 0x08, 0x04 across two Addresses elements and are
    // expected back ascending.
    Assert.True(Load("<Timing>" + Addresses("0x1A", "0x08") + Addresses("0x04") + "</Timing>"));
    Assert.Equal(new uint[] { 0x04, 0x08, 0x1A }, deviceManager.standardTimingFileAddresses);
  }

  [Fact]
  public void GpibSectionSetsItsSettingsAndAnEmptyOneLeavesThem()
  {
    // The text " 5 " is expected stored trimmed, and the second, empty GPIB section leaves the
    // first one's two settings in place.
    Assert.True(Load("<GPIB><PrimaryAddress> 5 </PrimaryAddress><Board>0</Board></GPIB><GPIB></GPIB>"));
    Assert.Equal(DeviceModel.GPIB, deviceInfo.dm);
    Dictionary<string, string> settings = (Dictionary<string, string>)deviceInfo.deviceData;
    Assert.Equal(2, settings.Count);
    Assert.Equal("5", settings["PrimaryAddress"]);
  }

  [Theory]
  [InlineData("Pci", typeof(PciDeviceContainer), DeviceModel.PCI)]
  [InlineData("USB", typeof(UsbDeviceContainer), DeviceModel.USB)]
  [InlineData("Ft4232h", typeof(Ft4232hDeviceContainer), DeviceModel.Ft4232h)]
  [InlineData("UsbDevice", typeof(UsbDeviceContainer), DeviceModel.USB)]
  public void DeviceSectionGivesItsContainer(string section, Type container, DeviceModel model)
  {
    Assert.True(Load("<" + section + "><Index>3</Index></" + section + ">"));
    Assert.Equal(model, deviceInfo.dm);
    Assert.IsType(container, deviceInfo.deviceData);
    Assert.Equal("3", ((DeviceContainer)deviceInfo.deviceData).settings["Index"]);
  }

  [Fact]
  public void TextInUnknownElementFailsAndEmptyOneIsPassedOver()
  {
    Assert.True(Load("<Unknown/><DeviceId><Id>7</Id></DeviceId>"));
    Assert.False(Load("<Unknown>text</Unknown>"));
  }

  [Fact]
  public void FreeDeviceTypeClearsTheDeviceOnce()
  {
    Assert.True(Load("<Pci><Bus>1</Bus></Pci>"));
    deviceInfo.FreeDeviceType();
    Assert.Equal(DeviceModel.DM_Null, deviceInfo.dm);
    Assert.Null(deviceInfo.deviceData);
    // A second FreeDeviceType on a cleared device is expected to leave it cleared without
    // throwing.
    deviceInfo.FreeDeviceType();
    Assert.Equal(DeviceModel.DM_Null, deviceInfo.dm);
    Assert.Null(deviceInfo.deviceData);
  }
}
