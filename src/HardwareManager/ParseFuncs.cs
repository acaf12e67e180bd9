/*
 * Supplies the element handlers of a parser that turns an XML settings document into device and
 * timing settings, with one ParseState subclass per element level. StartElement hands back a new
 * child state for each child name it recognises and returns false for any other name.
 * ElementCharacters adds text to totalElementChars, and EndElement reads that text through
 * getTotalElementString, sets isComplete and stores what was collected. The timing states all
 * share one timingList: starting Addresses or Address adds TimingAssoc entries, and ending addr,
 * base or SignalName writes into the newest one. The GPIB, PCI, USB, Ft4232h and UsbDevice states
 * end by replacing the device type on deviceInfo, first freeing the one they installed earlier.
 */
using System;
using System.Collections.Generic;

using CppExpat;
using TimeTypes;

namespace HardwareManager {
  //*******Definition of registered functions in StartElementsMap***********
  public partial class ParseState {
    /// <summary>
    /// The base handler accepts every element and reports success without moving to a child state.
    /// </summary>
    public virtual bool StartElement (string name, XmlAttributes attributes) {
      return true;
    }
  }

  public partial class StartParseState {
    public bool StartElement (string name,
                       XmlAttributes attributes,
                       out ParseState newState)
    {
      ParseState state;
      // If a state is already stored under the fixed key SoftwareSettings, it is reused. Otherwise
      // a new one is made with this state as its parent and recorded under the incoming element
      // name.
      if(!madeNewStates.TryGetValue ("SoftwareSettings", out state)) {
          //NOTE: creation of SoftwareSettingsParseState in rootState
          newState = new SoftwareSettingsParseState(deviceInfo, this, "SoftwareSettings");
          madeNewStates[name] = newState;
      } else {
          newState = state;
      }//if state
      // Returns true for any root element name, so the root tag is never rejected here.
      return true;
    }
  }

    // task_1072 added deviceManager to parsing
    public partial class SoftwareSettingsParseState
    {
      /// <summary>
      /// Maps child names to handler states using string.Equals, which is ordinal and
      /// case-sensitive, so "gpib" would not match "GPIB".
      /// </summary>
      public bool StartElement(System.String name,
                                     XmlAttributes attributes,
                                     out HardwareManager.ParseState newState) {

      if (name.Equals ("DeviceId"))
      {
        newState = new DeviceIdParseState(deviceInfo);
      }
      else if (name.Equals ("GPIB"))
      {
        newState = new GPIBParseState (deviceInfo);
      }
      else if (name.Equals ("USB"))
      {
        newState = new UsbParseState (deviceInfo);
      }
      else if (name.Equals ("Timing"))
      {
        // Timing is the only branch given deviceManager instead of deviceInfo, because its end
        // handler passes the collected addresses to it.
        newState = new TimingParseState (deviceManager);
      }
      else if (name.Equals("PciDevice") || name.Equals ("Pci"))
      {
        // Both spellings lead to the same PciParseState, and its end handler accepts either
        // closing name.
        newState = new PciParseState (deviceInfo);
      }
      else if (name.Equals("Ft4232h"))
      {
        newState = new Ft4232hParseState (deviceInfo);
      }
      else if (name.Equals("UsbDevice"))
      {
        newState = new UsbDeviceParseState (deviceInfo);
      }
      else
      {
        // An unrecognised child leaves newState null and returns false, so the caller sees that
        // the element was not handled.
        newState = null;
        return false;
      }

      return true;
    }
    }

	/* Sample file used as input for [addresses] array:
	<Timing>
    <Addresses>
    	<Address>
        	<addr>0x00</addr>
            <Sensors>
            	<SignalName>RfSourceSel</SignalName>
            </Sensors>
    	</Address>
    </Addresses>
	*/

	// task_1072
    public partial class TimingParseState
    {
    public bool StartElement(System.String name, 
                                   XmlAttributes attributes,
                                   out ParseState newState)
    {
      // Addresses is the only child accepted under Timing.
      if (name.Equals ("Addresses"))
		{
				TimingAssoc ta = new TimingAssoc();
				// Each Addresses element adds one TimingAssoc seeded with the begin time type and
				// explicit value 8 before any of its children are parsed, for its first Address;
				// each later Address adds one more, and the address and signal-name handlers
				// write into the newest entry.
				ta.SetExplicitType(TimeType.timeTypeBegin);
				ta.SetExplicitValue(8);
				timingList.Add(ta);
			  // The new state is given the same list object, so every entry its children add or
			  // change is visible to this TimingParseState.
			  newState = new AddressesParseState(timingList);
		}
      else
      {
        newState = null;
        return false;
      }

      return true;
    }
    }

	// task_1072
    public partial class AddressesParseState
    {
	public bool StartElement(System.String name, 
                                   XmlAttributes attributes,
                                   out ParseState newState)
    {
      if (name.Equals ("Address"))
		{
			  // This call runs before the AddressParseState is built, so any change it makes to
			  // timingList is in place before that Address's children are handled.
			  TimingAssoc.AddForNextAddress(timingList);
			  newState = new AddressParseState(timingList);
		}
      else
      {
        newState = null;
        return false;
      }
      return true;
    }
    }

    public partial class AddressParseState {
      public bool StartElement(System.String name, 
                               XmlAttributes attributes,
                               out ParseState newState) {
        // Only base and addr are accepted directly under an Address. Sensors is reached through
        // the BaseParseState that these create.
        if ((name.Equals ("base")) || (name.Equals ("addr")))
        {
          newState = new BaseParseState(timingList);
        }
        else
        {
          newState = null;
          return false;
        }

        return true;
      }
    }
	// task_1072
    public partial class BaseParseState {
      public bool StartElement(System.String name, 
                               XmlAttributes attributes,
                               out ParseState newState) {
        // Sensors is the only child accepted inside a base or addr element.
        if (name.Equals ("Sensors"))
		{
          newState = new SensorsParseState(timingList);
		}
        else
        {
          newState = null;
          return false;
        }

        return true;
      }
    }

    // task_1072
    public partial class SensorsParseState {
      public bool StartElement(System.String name, 
                               XmlAttributes attributes,
                               out ParseState newState) {
        // SignalName is the only child accepted under Sensors, and it keeps sharing the same
        // timingList.
        if (name.Equals ("SignalName"))
        {
          newState = new SignalNameParseState(timingList);
        }
        else
        {
          newState = null;
          return false;
        }

        return true;
      }
    }

    // task_1072
    public partial class SignalNameParseState {
      public bool StartElement(System.String name, 
                               XmlAttributes attributes,
                               out ParseState newState) {
          // Each listed name opens another SignalNameParseState on the same list, so these names
          // can be nested to any depth. Any other name is refused.
          if (name.Equals ("Gyro_0") || name.Equals ("nMode_0") || name.Equals ("byte1_in_bit8to15_0") ||
              name.Equals ("byte2_in_bit0to15_0") || name.Equals ("byte3_in_bit0to15_0") || 
              name.Equals ("timer0HiData_0") || name.Equals ("status1_0") || name.Equals ("status0_0") || 
              name.Equals ("RES_TM2_0") || name.Equals ("EventBitStatus0_0") || 
              name.Equals ("fifoReset_pulse_0")  || name.Equals("FrontEndDecim_0"))    
          {
                newState = new SignalNameParseState (timingList);
          }
          else
          {
            newState = null;
            return false;
          }

          return true;
        }
			}

		// NOTE: Makes new node then adds it to list of nodes
    public partial class SignalNameParseState {
      // New node only made after the host address element is parsed
      public bool EndElement(string name) {
        // The collected text is read before the name is checked, so it is fetched even when the
        // element is refused.
        string totalString = getTotalElementString();
        
        // NOTE: Makes new node then adds it to list of nodes
        // New node only made after the host address element is parsed
        if (name.Equals("SignalName")) {
          // Signal names attach to the last TimingAssoc in timingList, the one of the current
          // Address; a SignalName end before any Addresses start would index -1 and throw.
          timingList[timingList.Count - 1].AddSignalName(totalString);
        } else {
          return false;
        }
        return true;
      }
    }
	
	// Register all the element names for which there are state transitions
	public partial class AddressParseState {
    /// <summary>
    /// Only the end of addr or base stores the address and sets isComplete. Any other name returns
    /// false and leaves both untouched.
    /// </summary>
    public bool EndElement(string name) {
      string totalString = getTotalElementString();

      if (name.Equals("addr") || name.Equals("base")) {
        // The address text goes to the last TimingAssoc in the list, the one of the current
        // Address.
        timingList[timingList.Count - 1].SetAddress(totalString);
      } else {
        return false;
      }
      isComplete = true;

      return true;
    }
  }

  public partial class TimingParseState {
    public bool EndElement(string name) {
      if (name.Equals("Timing")) {
        isComplete = true;
                // When the table is empty, nothing is passed to deviceManager, but the Timing
                // element still counts as complete.
                if (sortedAddressTable.Count != 0) {
                    UInt32[] addArray = new UInt32[sortedAddressTable.Count];
                    // Walks from the last slot down to 0 (the condition tests i, then decrements
                    // it), so every entry is copied once; for a count of 3 it fills indexes 2,
                    // 1, 0.
                    for (int i=addArray.Length; i-->0;) {
                        addArray[i] = sortedAddressTable[i];
                    }
                    // The array has exactly one slot per table entry and holds the entries in the
                    // table's order.
                    deviceManager.AddStandardTimingFileAddresses(addArray);
                }
      } else {
        return false;
      }
			
      return true;
    }
  }

  //******Definition of registered functions in ParsingFunctionsMap**********
  public partial class ParseState {
    /// <summary>
    /// The default handler discards character data and reports success.
    /// </summary>
    public virtual bool ElementCharacters(string chars) {
      return true;
    }
  }

    public partial class UnknownParseState {
      public bool ElementCharacters(System.String chars) {
        // Any text inside an unknown element is reported as a failure.
        return false;
      }
    }

    public partial class SoftwareSettingsParseState
    {
      public bool ElementCharacters(System.String chars) {
        // Expat may deliver one element's text in several pieces, so the pieces are joined rather
        // than overwritten. For example, "0x" followed by "00" builds up to "0x00".
        totalElementChars += chars;

        return true;
      }

    }

    public partial class TimingParseState {
      public bool ElementCharacters(System.String chars) {
        // Text directly inside Timing is discarded, because all its data comes from child
        // elements.
        return true;
      }
    }

    // task_1072
    public partial class AddressesParseState
    {
      public bool ElementCharacters(System.String chars)
      {
        totalElementChars += chars;

        return true;
      }
    }

    // task_1072
    public partial class AddressParseState
    {
      public bool ElementCharacters(System.String chars)
      {
        totalElementChars += chars;

        return true;
      }
    }

    // task_1072
    public partial class BaseParseState
    {
      public bool ElementCharacters(System.String chars)
      {
        totalElementChars += chars;

        return true;
      }
    }

    // task_1072
    public partial class SensorsParseState
    {
      public bool ElementCharacters(System.String chars)
      {
        totalElementChars += chars;

        return true;
      }
    }

    // task_1072
    public partial class SignalNameParseState
    {
      public bool ElementCharacters(System.String chars)
      {
        totalElementChars += chars;

        return true;
      }
    }

    public partial class GPIBParseState
    {
      public bool ElementCharacters(System.String chars)
      {
        totalElementChars += chars;

        return true;
      }
    }

    public partial class PciParseState
    {
      public bool ElementCharacters(System.String chars)
      {
        totalElementChars += chars;

        return true;
      }
    }

    public partial class UsbParseState
    {
      public bool ElementCharacters(System.String chars)
      {
        totalElementChars += chars;

        return true;
      }
    }

    public partial class Ft4232hParseState
    {
      public bool ElementCharacters(System.String chars)
      {
        totalElementChars += chars;

        return true;
      }
    }

    public partial class UsbDeviceParseState
    {
      public bool ElementCharacters(System.String chars)
      {
        totalElementChars += chars;

        return true;
      }
    }
  //************Definitions of EndElement functions*************************


  // task_1072
  public partial class SoftwareSettingsParseState 
  {
    public bool EndElement(System.String name)
    {
      string totalString = getTotalElementString();

      // Only the closing SoftwareSettings tag completes this state.
      if (name.Equals ("SoftwareSettings"))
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

  partial class GPIBParseState
  {
    public bool EndElement(System.String name)
	{
      string totalString = getTotalElementString();
      if (name.Equals("GPIB"))
      {
        isComplete = true;
      }
      else
      {
        return false;
      }

      // The device type is replaced only if this GPIB block found a sub-state. If this state
      // already installed one, that one is freed first, so the second GPIB end clears the first
      // type before setting the new one.
      if(foundSubState == true)
      {
        if (nonStdConstructorCalled == true)
        {
          deviceInfo.FreeDeviceType();    // Delete prev. object
        }

        // The dictionary is copied before foundMapping is cleared, so the installed mapping keeps
        // its entries after the clear.
        deviceInfo.SetDeviceType(new Dictionary<string, string>(foundMapping));
        foundMapping.Clear();

        nonStdConstructorCalled = true;
      }
      return true;
      }
  }

  partial class PciParseState
  {
    public bool EndElement(String name)
    {
      string totalString = getTotalElementString();
      if (name.Equals("PciDevice") || name.Equals("Pci"))
      {
        isComplete = true;
      } else {
        return false;
      }

      if(foundSubState)
      {
        if (nonStdConstructorCalled == true)
        {
          deviceInfo.FreeDeviceType();    // Delete prev. object
        }

        // The container is built from foundInfo, which the PCI sub-state handlers filled in.
        deviceInfo.SetDeviceType(new HardwareManager.PciDeviceContainer(foundInfo));
        nonStdConstructorCalled = true;
      }
      return true;
    }
  }

  partial class UsbParseState
  {
    public bool EndElement(String name)
    {
      string totalString = getTotalElementString();
      // Only the USB closing tag completes this state. The later block follows the same
      // free-then-set order as GPIB.
      if (name.Equals("USB"))
      {
        isComplete = true;
      }
      else
      {
        return false;
      }

     if(foundSubState)
      {
        if (nonStdConstructorCalled == true)
        {
          deviceInfo.FreeDeviceType();    // Delete prev. object
        }

        // USB and UsbDevice both install a UsbDeviceContainer built from foundInfo.
        deviceInfo.SetDeviceType(new HardwareManager.UsbDeviceContainer(foundInfo));
        nonStdConstructorCalled = true;
      }
      return true;
    }
  }

  partial class Ft4232hParseState
  {
    public bool EndElement(String name)
    {
      string totalString = getTotalElementString();
      if (name.Equals("Ft4232h"))
      {
        isComplete = true;
      }
      else
      {
        return false;
      }

     if(foundSubState)
      {
        if (nonStdConstructorCalled == true)
        {
          deviceInfo.FreeDeviceType();    // Delete prev. object
        }
        // The previous type is freed before SetDeviceType, so deviceData and dm are reset before
        // the new container is installed.
        deviceInfo.SetDeviceType(new HardwareManager.Ft4232hDeviceContainer(foundInfo));
        nonStdConstructorCalled = true;
      }
      return true;
    }
  }

  partial class UsbDeviceParseState
  {
    public bool EndElement(String name)
    {
      string totalString = getTotalElementString();
      if (name.Equals("UsbDevice"))
      {
        isComplete = true;
      }
      else
      {
        return false;
      }

     if(foundSubState)
      {
        if (nonStdConstructorCalled == true)
        {
          deviceInfo.FreeDeviceType();    // Delete prev. object
        }
        // nonStdConstructorCalled is set after installing, so the next end with a sub-state frees
        // this container first.
        deviceInfo.SetDeviceType(new HardwareManager.UsbDeviceContainer(foundInfo));
        nonStdConstructorCalled = true;
      }
      return true;
    }
  }



  partial class DeviceInfo
  {
    /// <summary>
    /// For each of the five listed models, deviceData is dropped and dm is set to DM_Null. Any
    /// other value of dm, including DM_Null, leaves both fields unchanged, so a second call does
    /// nothing.
    /// </summary>
    public void FreeDeviceType()
    {
      switch (dm)
      {
        case HardwareManager.DeviceModel.GPIB:
          {
            deviceData = null;
            dm = HardwareManager.DeviceModel.DM_Null;
          }
          break;
        case HardwareManager.DeviceModel.PCI:
          {
            deviceData = null;
            dm = HardwareManager.DeviceModel.DM_Null;
          }
          break;
        case HardwareManager.DeviceModel.USB:
          {
            deviceData = null;
            dm = HardwareManager.DeviceModel.DM_Null;
          }
          break;
        case HardwareManager.DeviceModel.Ft4232h:
          {
            deviceData = null;
            dm = HardwareManager.DeviceModel.DM_Null;
          }
          break;
        case HardwareManager.DeviceModel.UsbDevice:
          {
            deviceData = null;
            dm = HardwareManager.DeviceModel.DM_Null;
          }
          break;
        // Models not listed above keep their deviceData.
        default:
          break;
      }

    }
  }
}
