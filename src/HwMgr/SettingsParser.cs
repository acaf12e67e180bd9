/*
 * Streams the file through XmlReader and drives a stack of parse states: each start tag goes to
 * the top state, which may supply a child state, and the pushed state then gets the element's text
 * and its end tag. The root state sits at the bottom and gives the final result through
 * EndDocument once reading is done. Parse returns false when a state refuses text or EndDocument
 * does, while malformed XML surfaces as an XmlException instead.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using CppExpat;
using HardwareManager;

namespace HwMgr
{
  // Reads a SoftwareSettings file and feeds its elements to the parse states
  public static class SettingsParser
  {
    public static bool Parse(string fileName, DeviceInfo deviceInfo, DeviceManager deviceManager)
    {
      StartParseState rootState = new StartParseState(deviceInfo, deviceManager);
      Stack<ParseState> states = new Stack<ParseState>();
      states.Push(rootState);

      XmlReaderSettings settings = new XmlReaderSettings();
      settings.IgnoreWhitespace = true;
      settings.IgnoreComments = true;
      using (XmlReader reader = XmlReader.Create(fileName, settings))
      {
        while (reader.Read())
        {
          switch (reader.NodeType)
          {
            case XmlNodeType.Element:
              {
                string name = reader.Name;
                // Read before MoveToNextAttribute, which moves the reader onto the attributes,
                // where IsEmptyElement and Name no longer describe the element.
                bool isEmpty = reader.IsEmptyElement;
                XmlAttributes attributes = new XmlAttributes();
                while (reader.MoveToNextAttribute())
                {
                  attributes[reader.Name] = reader.Value;
                }

                // An element that gets no state of its own is handled by its parent's
                ParseState newState = states.Peek();
                if (!states.Peek().StartElement(name, attributes, ref newState))
                {
                  newState = new UnknownParseState();
                }
                // Pushed even when it is the parent itself, so each element holds exactly one
                // stack entry and its end tag pops exactly one.
                states.Push(newState);
                if (isEmpty)
                {
                  // XmlReader gives no end tag for <a/>, so the state is popped and ended here to
                  // keep the stack balanced.
                  states.Pop().EndElement(name);
                }
              }
              break;
            case XmlNodeType.Text:
            case XmlNodeType.CDATA:
              // Text goes to the innermost open element's state; false stops reading at once, as
              // for text inside an unknown element.
              if (!states.Peek().ElementCharacters(reader.Value))
              {
                return false;
              }
              break;
            case XmlNodeType.EndElement:
              // False only says the tag is not that state's own
              states.Pop().EndElement(reader.Name);
              break;
          }
        }
      }
      return rootState.EndDocument();
    }
  }
}
