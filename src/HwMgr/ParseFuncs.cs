using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using CppExpat;
using HardwareManager;
using TimeTypes;

namespace HwMgr
{
  //===========================================================================
  //********Definition of registered functions in StartElementsMap************
  public partial class ParseState
  {
    public virtual bool StartElement(string name,
                                     XmlAttributes attributes,
                                     ref ParseState newState)
    {
      return true;
    }

    public virtual bool EndElement(string name, ref ParseState newState)
    {
      return true;
    }

    public virtual bool EndDocument()
    {
      return true;
    }
  }

  public partial class StartParseState
  {
    public override bool StartElement(string name,
                                      XmlAttributes attributes,
                                      ref ParseState newState)
    {
      ParseState ssState;
      if (!madeNewStates.TryGetValue("SoftwareSettings", out ssState))
        {
          //NOTE: delayed creation of SoftwareSettingsParseState in rootState
          newState = new SoftwareSettingsParseState(deviceInfo, this, "SoftwareSettings");
          madeNewStates[name] = newState;
        }//if == end
      else
        {
          newState = ssState;
        }

      return true;
    }
  }

  // task_1072 added deviceManager to parsing
  public partial class SoftwareSettingsParseState
  {
    public override bool StartElement(string name,
                                      XmlAttributes attributes,
                                      ref ParseState newState)
    {
      if (name == "DeviceId")
      {
        newState = new DeviceIdParseState(deviceInfo);
      }
      else if (name == "GPIB")
      {
        newState = new GPIBParseState(deviceInfo);
      }
      else if (name == "USB")
      {
        newState = new UsbParseState(deviceInfo);
      }
      else if (name == "Timing")
      {
        newState = new TimingParseState(deviceManager);
      }
      else if (name == "PciDevice" || name == "Pci")
      {
        newState = new PciParseState(deviceInfo);
      }
      else if (name == "Ft4232h")
      {
        newState = new Ft4232hParseState(deviceInfo);
      }
      else if (name == "UsbDevice")
      {
        newState = new UsbDeviceParseState(deviceInfo);
      }
      else
      {
        return false;
      }

      return true;
    }
  }

  // task_1072
  public partial class TimingParseState
  {
    public override bool StartElement(string name,
                                      XmlAttributes attributes,
                                      ref ParseState newState)
    {
      if (name == "Addresses")
      {
        TimingAssoc ta = new TimingAssoc();
        ta.SetExplicitType(TimeType.timeTypeBegin);
        ta.SetExplicitValue(8);
        timingList.Add(ta);
        newState = new AddressesParseState(timingList);
      }
      else
      {
        return false;
      }

      return true;
    }
  }

  // task_1072
  public partial class AddressesParseState
  {
    public override bool StartElement(string name,
                                      XmlAttributes attributes,
                                      ref ParseState newState)
    {
      if (name == "Address")
      {
        TimingAssoc.AddForNextAddress(timingList);
        newState = new AddressParseState(timingList);
      }
      else
      {
        return false;
      }

      return true;
    }
  }

  public partial class AddressParseState
  {
    public override bool StartElement(string name,
                                      XmlAttributes attributes,
                                      ref ParseState newState)
    {
      if (name == "base" || name == "addr")
      {
        newState = new BaseParseState(timingList);
      }
      else if (name == "Sensors")
      {
        newState = new SensorsParseState(timingList);
      }
      else
      {
        return false;
      }

      return true;
    }
  }

  // task_1072
  public partial class BaseParseState
  {
    public override bool StartElement(string name,
                                      XmlAttributes attributes,
                                      ref ParseState newState)
    {
      if (name == "Sensors")
      {
        newState = new SensorsParseState(timingList);
      }
      else
      {
        return false;
      }

      return true;
    }
  }

  // task_1072
  public partial class SensorsParseState
  {
    public override bool StartElement(string name,
                                      XmlAttributes attributes,
                                      ref ParseState newState)
    {
      if (name == "SignalName")
      {
        newState = new SignalNameParseState(timingList);
      }
      else
      {
        return false;
      }

      return true;
    }
  }

  // task_1072
  public partial class SignalNameParseState
  {
    public override bool StartElement(string name,
                                      XmlAttributes attributes,
                                      ref ParseState newState)
    {
      // Gyro Uses several of those, initial is addr 00(base 1)
      // begin at t0 and r3 horiz ass. value 8 with period 2,
      // there are 8 resetDomain objects per ID (subdevice) 0x2000
      // nMode_2 with addr (0x4{chipId}08 for gyro)
      if (name == "Gyro_0" || name == "nMode_0" ||
          name == "byte1_in_bit8to15_0" || name == "byte2_in_bit0to15_0" ||
          name == "byte3_in_bit0to15_0" || name == "timer0HiData_0" ||
          name == "status1_0" || name == "status0_0" || name == "RES_TM2_0" ||
          name == "EventBitStatus0_0" || name == "fifoReset_pulse_0" ||
          // RT-Flex baseband
          name == "FrontEndDecim_0")
        {
          newState = new SignalNameParseState(timingList);
        }
      else
        {
          return false;
        }

      return true;
    }

    // NOTE: Makes new node then adds it to list of nodes
    public override bool EndElement(string name)
    {
      string totalString = getTotalElementString();

      if (name == "SignalName")
        {
          timingList[timingList.Count - 1].AddSignalName(totalString);
        }
      else
        {
          return false;
        }

      return true;
    }
  }

  // Register all the element names for which there are state transitions

  public partial class AddressParseState
  {
    public override bool EndElement(string name)
    {
      string totalString = getTotalElementString();

      if (name == "addr" || name == "base")
      {
        timingList[timingList.Count - 1].SetAddress(totalString);
      }
      else
      {
        return false;
      }

      isComplete = true;
      return true;
    }
  }

  public partial class TimingParseState
  {
    public override bool EndElement(string name)
    {
      if (name == "Timing")
      {
        isComplete = true;

        if (sortedAddressTable.Count != 0)
          {
            deviceManager.AddStandardTimingFileAddresses(sortedAddressTable);
          }
      }
      else
      {
        return false;
      }

      return true;
    }
  }

  //===========================================================================
  //******Definition of registered functions in ParsingFunctionsMap************
  public partial class ParseState
  {
    public virtual bool ElementCharacters(string chars)
    {
      return true;
    }
  }

  public partial class UnknownParseState
  {
    public override bool ElementCharacters(string chars)
    {
      return false;
    }
  }

  public partial class SoftwareSettingsParseState
  {
    public override bool ElementCharacters(string chars)
    {
      totalElementChars += chars;
      return true;
    }
  }

  public partial class TimingParseState
  {
    public override bool ElementCharacters(string chars)
    {
      return true;
    }
  }

  public partial class AddressesParseState
  {
    public override bool ElementCharacters(string chars)
    {
      totalElementChars += chars;
      return true;
    }
  }

  public partial class AddressParseState
  {
    public override bool ElementCharacters(string chars)
    {
      totalElementChars += chars;
      return true;
    }
  }

  public partial class BaseParseState
  {
    public override bool ElementCharacters(string chars)
    {
      totalElementChars += chars;
      return true;
    }
  }

  public partial class SensorsParseState
  {
    public override bool ElementCharacters(string chars)
    {
      totalElementChars += chars;
      return true;
    }
  }

  public partial class SignalNameParseState
  {
    public override bool ElementCharacters(string chars)
    {
      totalElementChars += chars;
      return true;
    }
  }

  public partial class GPIBParseState
  {
    public override bool ElementCharacters(string chars)
    {
      totalElementChars += chars;
      return true;
    }
  }

  public partial class PciParseState
  {
    public override bool ElementCharacters(string chars)
    {
      totalElementChars += chars;
      return true;
    }
  }

  public partial class UsbParseState
  {
    public override bool ElementCharacters(string chars)
    {
      totalElementChars += chars;
      return true;
    }
  }

  public partial class Ft4232hParseState
  {
    public override bool ElementCharacters(string chars)
    {
      totalElementChars += chars;
      return true;
    }
  }

  public partial class UsbDeviceParseState
  {
    public override bool ElementCharacters(string chars)
    {
      totalElementChars += chars;
      return true;
    }
  }

  // Definition of registered functions in EndElementsMap

  public partial class ParseState
  {
    public virtual bool EndElement(string name)
    {
      return true;
    }
  }

  public partial class SoftwareSettingsParseState
  {
    public override bool EndElement(string name)
    {
      string totalString = getTotalElementString();

      if (name == "SoftwareSettings")
      {
        isComplete = true;
      }
      else
      {
        return false;
      }

      return true;
    }
  }

  public partial class GPIBParseState
  {
    public override bool EndElement(string name)
    {
      string totalString = getTotalElementString();

      if (name == "GPIB")
      {
        isComplete = true;
      }
      else
      {
        return false;
      }

      if (foundSubState)
        {
#if VERBOSE_HW_MGR
          string debugMsg =
              "==Detected at least one user specified GPIB parameter in initialization file.==\n";
          HwMgrGlobals.ODS(debugMsg);
#endif
          if (nonStdConstructorCalled == true)
            {
              deviceInfo.FreeDeviceType();    // Delete prev. object
            }

#if VERBOSE_HW_MGR
          debugMsg = "==Initializing User Defined GPIB Parameters (GPIB.cpp)==\n";
          HwMgrGlobals.ODS(debugMsg);
#endif

          deviceInfo.SetDeviceType(new Dictionary<string, string>(foundMapping));
          foundMapping.Clear();

          nonStdConstructorCalled = true;
        }
      return true;
    }
  }

  public partial class PciParseState
  {
    public override bool EndElement(string name)
    {
      string totalString = getTotalElementString();

      if (name == "PciDevice" || name == "Pci")
      {
        isComplete = true;
      }
      else
      {
        return false;
      }

      if (foundSubState)
      {
        if (nonStdConstructorCalled == true)
        {
          deviceInfo.FreeDeviceType();    // Delete prev. object
        }

        deviceInfo.SetDeviceType(new PciDeviceContainer(foundInfo));
        nonStdConstructorCalled = true;
      }
      return true;
    }
  }

  public partial class UsbParseState
  {
    public override bool EndElement(string name)
    {
      string totalString = getTotalElementString();

      if (name == "USB")
      {
        isComplete = true;
      }
      else
      {
        return false;
      }

      if (foundSubState)
      {
        if (nonStdConstructorCalled == true)
        {
          deviceInfo.FreeDeviceType();    // Delete prev. object
        }

        deviceInfo.SetDeviceType(new UsbDeviceContainer(foundInfo));
        nonStdConstructorCalled = true;
      }
      return true;
    }
  }

  public partial class Ft4232hParseState
  {
    public override bool EndElement(string name)
    {
      string totalString = getTotalElementString();

      if (name == "Ft4232h")
      {
        isComplete = true;
      }
      else
      {
        return false;
      }

      if (foundSubState)
      {
        if (nonStdConstructorCalled == true)
        {
          deviceInfo.FreeDeviceType();    // Delete prev. object
        }

        deviceInfo.SetDeviceType(new Ft4232hDeviceContainer(foundInfo));
        nonStdConstructorCalled = true;
      }
      return true;
    }
  }

  public partial class UsbDeviceParseState
  {
    public override bool EndElement(string name)
    {
      string totalString = getTotalElementString();

      if (name == "UsbDevice")
      {
        isComplete = true;
      }
      else
      {
        return false;
      }

      if (foundSubState)
      {
        if (nonStdConstructorCalled == true)
        {
          deviceInfo.FreeDeviceType();    // Delete prev. object
        }

        deviceInfo.SetDeviceType(new UsbDeviceContainer(foundInfo));
        nonStdConstructorCalled = true;
      }
      return true;
    }
  }

  public partial class DeviceInfo
  {
    public void FreeDeviceType()
    {
      switch (dm)
      {
        case DeviceModel.GPIB:      {
                                      deviceData = null;
                                      dm = DeviceModel.DM_Null;
                                    }
                                    break;
        case DeviceModel.PCI:       {
                                      deviceData = null;
                                      dm = DeviceModel.DM_Null;
                                    }
                                    break;
        case DeviceModel.USB:       {
                                      deviceData = null;
                                      dm = DeviceModel.DM_Null;
                                    }
                                    break;
        case DeviceModel.Ft4232h:   {
                                      deviceData = null;
                                      dm = DeviceModel.DM_Null;
                                    }
                                    break;
        case DeviceModel.UsbDevice: {
                                      deviceData = null;
                                      dm = DeviceModel.DM_Null;
                                    }
                                    break;
        default:
          break;
      }

    }
  }

  public partial class CritSecLock : IDisposable
  {
    public CritSecLock()
    {
      HwMgrGlobals.InitializeCriticalSection(criticalSection);
    }

    public void Dispose()
    {
      HwMgrGlobals.DeleteCriticalSection(criticalSection);
    }
  }

  public partial class Address
  {
    public virtual int Ioctl(int function, IntPtr data)
    {
      return function;
    }

    public virtual int WriteToStream(byte value, int pause, TextWriter stream)
    {
      return 0;
    }

    public virtual int WriteToStream(ushort value, int pause, TextWriter stream)
    {
      return 0;
    }

    public virtual int WriteToStream(uint value, int pause, TextWriter stream)
    {
      return 0;
    }

    public virtual int WriteToStream(ulong value, int pause, TextWriter stream)
    {
      return 0;
    }

    public virtual int Write(byte value, int pause, ref uint bitWidth)
    {
      return 0;
    }

    public virtual int Write(ushort value, int pause, ref uint bitWidth)
    {
      return 0;
    }

    public virtual int Write(uint value, int pause, ref uint bitWidth)
    {
      return 0;
    }

    public virtual int Write(ulong value, int pause, ref uint bitWidth)
    {
      return 0;
    }
  }

  public partial class EepromAddress
  {
    public virtual int Ioctl(int function, IntPtr data)
    {
      return function;
    }

    public virtual Status GetStatus()
    {
      return default(Status);
    }

    public virtual void Write(byte value)
    {
    }

    public virtual void Write(ushort value)
    {
    }

    public virtual void Write(uint value)
    {
    }

    public virtual void Write(ulong value)
    {
    }

    public virtual void Read(ref byte rtrn)
    {
    }

    public virtual void Read(ref ushort rtrn)
    {
    }

    public virtual void Read(ref uint rtrn)
    {
    }

    public virtual void Read(ref ulong rtrn)
    {
    }
  }

  public static partial class FT4232hUtilities
  {
    public static int FindDevice(_FT4232hDiscoveryInfo[] discoveredInfo,
                                 int discoveredInfoNumOfElements,
                                 uint usbIDToFind,
                                 string serialnumberToFind,
                                 out int foundIndex)
    {
      foundIndex = -1;
      int numFound = DiscoverDevices(discoveredInfo, discoveredInfoNumOfElements);
      if (numFound <= 0)
      {
        return numFound;
      }
      foundIndex = FindDeviceIndex(discoveredInfo, numFound, usbIDToFind, serialnumberToFind);
      return 0;
    }
  }
}

namespace TimeTypes
{
  public struct FloatSeconds
  {
    private double seconds;

    public FloatSeconds(double value)
    {
      seconds = value;
    }

    public double Seconds
    {
      get { return seconds; }
    }
  }

  public partial class TimeType
  {
    public FloatSeconds ToFloatSeconds()
    {
      return new FloatSeconds(seconds);
    }
  }
}

internal partial class HwMgrGlobals
{
  private static uint sTbclkMaximumSpeed = 16500000;

  internal static uint LimitTbclkSpeed(uint spd)
  {
    if (spd < 250000) {
      spd = 250000;
    } else if (spd > 16500000) {
      spd = 16500000;
    }
    return spd;
  }

  internal static void SetTbclkMaximumSpeed(uint spd)
  {
    if (spd < 250000) {
      spd = 250000;
    } else if (spd > 16500000) {
      spd = 16500000;
    }
    sTbclkMaximumSpeed = spd;
  }

  internal static uint GetTbclkMaximumSpeed()
  {
    return sTbclkMaximumSpeed;
  }

  internal static void ODS(string s)
  {
    Debug.WriteLine(s);
  }

  internal static void SetDebugStream(TextWriter streamPtr)
  {
    if (streamPtr != null)
    {
      savedDebugStream = debugStream;
      debugStream = streamPtr;
    }
    else
    {
      debugStream = savedDebugStream;
    }
  }
}
