// Stand-in for the CppExpat expat wrapper, which can't be had here: only the attributes
// of a start tag, name to value, that the parse states are handed.
using System.Collections.Generic;

namespace CppExpat
{
  public class XmlAttributes : Dictionary<string, string>
  {
  }
}
