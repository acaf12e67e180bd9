using System;
using System.Collections.Generic;

namespace TimeTypes
{
  public partial class TimeType
  {
    public static readonly TimeType timeTypeBegin = new TimeType(0);

    public double seconds;

    public TimeType(double seconds)
    {
      this.seconds = seconds;
    }
  }

  public class TimingAssoc
  {
    public TimeType explicitType;
    public int explicitValue;
    public uint? address;
    public List<string> signalNames = new List<string>();

    public void SetExplicitType(TimeType type)
    {
      explicitType = type;
    }

    public void SetExplicitValue(int value)
    {
      explicitValue = value;
    }

    // The text of an addr or base element, hexadecimal as in "0x00"
    public void SetAddress(string text)
    {
      address = Convert.ToUInt32(text, 16);
    }

    public void AddSignalName(string signalName)
    {
      signalNames.Add(signalName);
    }

    // Before an Address: when the newest entry already has its address, an earlier Address of
    // the same Addresses element set it, so this Address gets one more, seeded as the first
    public static void AddForNextAddress(List<TimingAssoc> timingList)
    {
      if (timingList[timingList.Count - 1].address.HasValue)
      {
        TimingAssoc ta = new TimingAssoc();
        ta.SetExplicitType(TimeType.timeTypeBegin);
        ta.SetExplicitValue(8);
        timingList.Add(ta);
      }
    }

    // The addresses set on the entries of a Timing section, ascending
    public static List<uint> SortedAddresses(List<TimingAssoc> timingList)
    {
      List<uint> table = new List<uint>();
      foreach (TimingAssoc ta in timingList)
      {
        if (ta.address.HasValue)
        {
          table.Add(ta.address.Value);
        }
      }
      table.Sort();
      return table;
    }
  }
}
