/*
 * Declares the HwMgr namespace's parse states, the ones SettingsParser drives. A device section
 * state answers every child start tag with a SettingParseState bound to its foundInfo dictionary;
 * that state appends the text it is handed and, at its own end tag, stores the trimmed text under
 * the element's name. Timing states share one list of TimingAssoc entries by reference, so the
 * Timing state's sortedAddressTable sees what its children add. Results reach the caller through
 * the DeviceInfo and DeviceManager the root state was built with.
 */
using System;
using System.Collections.Generic;

using CppExpat;
using HardwareManager;
using TimeTypes;

namespace HwMgr
{
  public partial class ParseState : ParseStateBase
  {
  }

  public partial class StartParseState : ParseState
  {
    public DeviceInfo deviceInfo;
    public DeviceManager deviceManager;
    public Dictionary<string, ParseState> madeNewStates = new Dictionary<string, ParseState>();

    public StartParseState(DeviceInfo deviceInfo, DeviceManager deviceManager)
    {
      this.deviceInfo = deviceInfo;
      this.deviceManager = deviceManager;
    }
  }

  public partial class SoftwareSettingsParseState : ParseState
  {
    public DeviceInfo deviceInfo;
    public DeviceManager deviceManager;

    public SoftwareSettingsParseState(DeviceInfo deviceInfo, StartParseState rootState, string name)
    {
      this.deviceInfo = deviceInfo;
      // The root's DeviceManager, so results written through this state reach the object the
      // caller passed to Parse.
      deviceManager = rootState.deviceManager;
    }
  }

  // No code reads a device id: its elements keep ParseState's defaults
  public partial class DeviceIdParseState : ParseState
  {
    public DeviceIdParseState(DeviceInfo deviceInfo)
    {
    }
  }

  public partial class UnknownParseState : ParseState
  {
  }

  // A device section: each child element is one setting, its name to its text
  public partial class DeviceParseState : ParseState
  {
    public DeviceInfo deviceInfo;
    public Dictionary<string, string> foundInfo = new Dictionary<string, string>();
    public bool foundSubState;
    public bool nonStdConstructorCalled;

    public DeviceParseState(DeviceInfo deviceInfo)
    {
      this.deviceInfo = deviceInfo;
    }

    /// <summary>
    /// Any child, whatever its name, becomes one setting, and returning true makes the parser push
    /// the new state; for example &lt;Board&gt;0&lt;/Board&gt; gets SettingParseState("Board",
    /// foundInfo) and foundSubState turns true.
    /// </summary>
    public override bool StartElement(string name,
                                      XmlAttributes attributes,
                                      ref ParseState newState)
    {
      foundSubState = true;
      newState = new SettingParseState(name, foundInfo);
      return true;
    }
  }

  // One setting of a device section: stores its text under its name
  public partial class SettingParseState : ParseState
  {
    private string settingName;
    private Dictionary<string, string> settings;

    public SettingParseState(string settingName, Dictionary<string, string> settings)
    {
      this.settingName = settingName;
      this.settings = settings;
    }

    public override bool ElementCharacters(string chars)
    {
      // Text can arrive in several pieces, such as a text node followed by a CDATA section, so
      // each piece is appended; returning true lets parsing go on, while false would end Parse
      // with false.
      totalElementChars += chars;
      return true;
    }

    public override bool EndElement(string name)
    {
      // A tag other than this state's own is refused and nothing is stored; the parser does not
      // act on the result.
      if (name != settingName)
      {
        return false;
      }
      // The indexer overwrites, so a repeated setting keeps its last text; an empty element such
      // as <Board/> stores "", and " 5 " is stored as "5".
      settings[name] = getTotalElementString();
      return true;
    }
  }

  public partial class GPIBParseState : DeviceParseState
  {
    public Dictionary<string, string> foundMapping;

    public GPIBParseState(DeviceInfo deviceInfo) : base(deviceInfo)
    {
      // The same dictionary as foundInfo, so the settings that the setting states from
      // StartElement store show up here too.
      foundMapping = foundInfo;
    }
  }

  public partial class PciParseState : DeviceParseState
  {
    public PciParseState(DeviceInfo deviceInfo) : base(deviceInfo)
    {
    }
  }

  public partial class UsbParseState : DeviceParseState
  {
    public UsbParseState(DeviceInfo deviceInfo) : base(deviceInfo)
    {
    }
  }

  public partial class Ft4232hParseState : DeviceParseState
  {
    public Ft4232hParseState(DeviceInfo deviceInfo) : base(deviceInfo)
    {
    }
  }

  public partial class UsbDeviceParseState : DeviceParseState
  {
    public UsbDeviceParseState(DeviceInfo deviceInfo) : base(deviceInfo)
    {
    }
  }

  public partial class TimingParseState : ParseState
  {
    public DeviceManager deviceManager;
    public List<TimingAssoc> timingList = new List<TimingAssoc>();

    public TimingParseState(DeviceManager deviceManager)
    {
      this.deviceManager = deviceManager;
    }

    public List<uint> sortedAddressTable
    {
      // Rebuilt on each read; with addresses 0x1A, 0x08 and 0x04 set it gives [0x04, 0x08, 0x1A].
      get { return TimingAssoc.SortedAddresses(timingList); }
    }
  }

  // A state inside Timing: it adds to the Timing section's list
  public partial class TimingListParseState : ParseState
  {
    public List<TimingAssoc> timingList;

    public TimingListParseState(List<TimingAssoc> timingList)
    {
      // Stores the reference, not a copy, so entries appended through this state reach the Timing
      // state's list.
      this.timingList = timingList;
    }
  }

  public partial class AddressesParseState : TimingListParseState
  {
    public AddressesParseState(List<TimingAssoc> timingList) : base(timingList)
    {
    }
  }

  public partial class AddressParseState : TimingListParseState
  {
    public AddressParseState(List<TimingAssoc> timingList) : base(timingList)
    {
    }
  }

  // The state of an addr or base element: AddressParseState's EndElement sets the address from its text
  public partial class BaseParseState : AddressParseState
  {
    public BaseParseState(List<TimingAssoc> timingList) : base(timingList)
    {
    }
  }

  public partial class SensorsParseState : TimingListParseState
  {
    public SensorsParseState(List<TimingAssoc> timingList) : base(timingList)
    {
    }
  }

  public partial class SignalNameParseState : TimingListParseState
  {
    public SignalNameParseState(List<TimingAssoc> timingList) : base(timingList)
    {
    }
  }

  public partial class DeviceInfo : DeviceInfoBase
  {
  }
}
