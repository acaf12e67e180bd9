/*
 * Declares the HardwareManager namespace's parse states and wires them together through their
 * constructors: a root state holds the DeviceInfo and DeviceManager that results end in, device
 * section states own a settings dictionary, and Timing states share one list of TimingAssoc
 * entries. ParseStateBase gathers an element's text across several calls and hands it back once,
 * trimmed, leaving the buffer empty again. Objects travel down by reference, so each
 * TimingListParseState writes into the list its Timing state created.
 */
using System;
using System.Collections.Generic;

using TimeTypes;

namespace HardwareManager
{
  // What the parse states of both namespaces keep of their element
  public class ParseStateBase
  {
    public bool isComplete;
    /// <summary>
    /// Starts empty rather than null, so text can be appended at once and Trim always has a string.
    /// </summary>
    public string totalElementChars = "";

    // The text gathered so far, trimmed; the gathered text is cleared
    public string getTotalElementString()
    {
      // Read before clearing, or the result would always be empty; gathered text " 5 " gives "5",
      // and a second call gives "".
      string total = totalElementChars.Trim();
      totalElementChars = "";
      return total;
    }
  }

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

    /// <summary>
    /// Taking the manager from rootState makes this state and the root refer to one DeviceManager
    /// object.
    /// </summary>
    public SoftwareSettingsParseState(DeviceInfo deviceInfo, StartParseState rootState, string name)
    {
      this.deviceInfo = deviceInfo;
      deviceManager = rootState.deviceManager;
    }
  }

  public partial class DeviceIdParseState : ParseState
  {
    public DeviceIdParseState(DeviceInfo deviceInfo)
    {
    }
  }

  public partial class UnknownParseState : ParseState
  {
  }

  // A device section: each child element is one setting
  public partial class DeviceParseState : ParseState
  {
    public DeviceInfo deviceInfo;
    /// <summary>
    /// A new dictionary per state, so each device section collects its settings apart from the
    /// others.
    /// </summary>
    public Dictionary<string, string> foundInfo = new Dictionary<string, string>();
    public bool foundSubState;
    public bool nonStdConstructorCalled;

    public DeviceParseState(DeviceInfo deviceInfo)
    {
      this.deviceInfo = deviceInfo;
    }
  }

  public partial class GPIBParseState : DeviceParseState
  {
    public Dictionary<string, string> foundMapping;

    public GPIBParseState(DeviceInfo deviceInfo) : base(deviceInfo)
    {
      // The same dictionary object as foundInfo, not a copy: entries added through either field
      // show in both.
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
      // Built afresh on each read from the entries whose address is set, ascending, duplicates
      // kept; entries with 0x1A, no address and 0x08 give [0x08, 0x1A].
      get { return TimingAssoc.SortedAddresses(timingList); }
    }
  }

  // A state inside Timing: it adds to the Timing section's list
  public partial class TimingListParseState : ParseState
  {
    public List<TimingAssoc> timingList;

    public TimingListParseState(List<TimingAssoc> timingList)
    {
      // Keeps the reference passed in, so appends made here land in the list the Timing state
      // reads.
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

  public partial class BaseParseState : TimingListParseState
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
}
