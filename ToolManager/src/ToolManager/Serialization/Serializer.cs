/*
 * Builds a tool library as an in-memory XML document and renders it as indented text.
 * SerializeLibrary creates the Library root with its version and list-order attributes, then
 * SerializeItems groups the items by base type, sorts each group by item number and passes every
 * item to SerializeItem. SerializeItem writes one Parameter child per serializable parameter. It
 * converts a clone of each value from internal units to the interface units of the chosen unit
 * system, then lets the parameter write itself through the typed helpers here. Assembly items with
 * a root may also get a recursive ComponentTree of component GUIDs and named connections. Every
 * node is created from the one XmlDoc, since XmlDocument rejects nodes created by another
 * document.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using ToolManager.Helpers;
using ToolManager.Model;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using Point = ToolManager.Model.Geometry.Point;

namespace ToolManager.Serialization
{
    public class Serializer
    {
        /// <summary>
        /// Written as the Version attribute of the Library root element.
        /// </summary>
        public static readonly uint VERSION = 4;
        public XmlDocument XmlDoc { get; set; }

        /// <summary>
        /// Xml content as string
        /// </summary>
        public string Xml
        {
            // The whole document is re-rendered on every read, with two-space indentation and CRLF
            // line breaks. NewLineHandling.Replace also turns line breaks inside text content into
            // CRLF.
            get
            {
                var sb = new StringBuilder();

                var settings = new XmlWriterSettings
                {
                    Indent = true,
                    IndentChars = "  ",
                    NewLineChars = "\r\n",
                    NewLineHandling = NewLineHandling.Replace
                };

                // Disposing the writer flushes it; reading the StringBuilder before disposal could
                // return incomplete output.
                using (var writer = XmlWriter.Create(sb, settings))
                {
                    // save the document content to the string 
                    XmlDoc.Save(writer);
                }

                return sb.ToString();
            }
        }

        public Serializer()
        {
            XmlDoc = new XmlDocument();
        }

        public XmlText SerializeText(XmlElement node, string text)
        {
            var textNode = XmlDoc.CreateTextNode(text);
            node.AppendChild(textNode);
            return textNode;
        }

        public void SerializeDouble(XmlElement node, double Value)
        {
            node.AppendChild(XmlDoc.CreateTextNode(ConvertDoubleToString(Value)));
        }

        /// <summary>
        /// Invariant culture keeps the decimal separator a dot on every machine, so 2.5 is written
        /// as "2.5" and never as "2,5".
        /// </summary>
        private string ConvertDoubleToString(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public void SerializeInt(XmlElement node, int Value)
        {
            node.AppendChild(XmlDoc.CreateTextNode(Value.ToString()));
        }

        /// <summary>
        /// Returns the text instead of appending a node, because the caller uses it as an attribute
        /// value.
        /// </summary>
        public string SerializeUInt(uint Value)
        {
            return Value.ToString();
        }

        public void SerializeBool(XmlElement node, bool Value)
        {
            // bool.ToString writes "True" or "False".
            node.AppendChild(XmlDoc.CreateTextNode(Value.ToString()));
        }

        public void SerializeString(XmlElement node, string Value)
        {
            node.AppendChild(XmlDoc.CreateTextNode(Value));
        }

        /// <summary>
        /// Joins the values with the separator, so ["a", "b"] with ';' becomes "a;b". A value that
        /// contains the separator is rejected because it could not be told apart after joining. An
        /// empty list adds no text node at all.
        /// </summary>
        public void SerializeListOfStrings(XmlElement node, List<string> stringList, char separator)
        {
            if (stringList.Any(v => v.Contains(separator)))
            {
                throw new ArgumentException($"List values are not allowed to contain {separator.ToString()}");
            }

            if (stringList.Count > 0)
            {
                string combinedStrings = string.Join(separator.ToString(), stringList);
                SerializeString(node, combinedStrings);
            }
        }

        /// <summary>
        /// Creates the element in this document and attaches it before returning it, so callers
        /// only need to add attributes or children.
        /// </summary>
        public XmlElement CreateChildElement(string tagName, XmlNode parent)
        {
            XmlElement newElement = XmlDoc.CreateElement(tagName);
            parent.AppendChild(newElement);
            return newElement;
        }

        /// <summary>
        /// Adds one Segment element per segment, with both diameters and the length as
        /// invariant-culture attributes, in list order. An empty list adds nothing.
        /// </summary>
        public void SerializeHolderSegments(XmlElement node, List<HolderSegment> value)
        {
            foreach (var segment in value)
            {
                XmlElement segmentElement = CreateChildElement("Segment", node);
                segmentElement.SetAttribute("Upper", ConvertDoubleToString(segment.UpperDiameter));
                segmentElement.SetAttribute("Lower", ConvertDoubleToString(segment.LowerDiameter));
                segmentElement.SetAttribute("Length", ConvertDoubleToString(segment.Length));
            }
        }

        /// <summary>
        /// Strokes are written in list order. An Arc stores its end point and through point, while
        /// any other stroke type is written as a Line with only its end point.
        /// </summary>
        public void SerializeCutterSegments(XmlElement node, List<IStroke> value)
        {
            foreach (var stroke in value)
            {
                if (stroke is Arc)
                {
                    XmlElement lineElement = CreateChildElement("Arc", node);
                    lineElement.SetAttribute("EndPoint.X", ConvertDoubleToString(stroke.EndPoint.X));
                    lineElement.SetAttribute("EndPoint.Y", ConvertDoubleToString(stroke.EndPoint.Y));
                    lineElement.SetAttribute("EndPoint.Z", ConvertDoubleToString(stroke.EndPoint.Z));
                    lineElement.SetAttribute("ThroughPoint.X", ConvertDoubleToString(stroke.ThroughPoint.X));
                    lineElement.SetAttribute("ThroughPoint.Y", ConvertDoubleToString(stroke.ThroughPoint.Y));
                    lineElement.SetAttribute("ThroughPoint.Z", ConvertDoubleToString(stroke.ThroughPoint.Z));
                }
                else
                {
                    XmlElement lineElement = CreateChildElement("Line", node);
                    lineElement.SetAttribute("EndPoint.X", ConvertDoubleToString(stroke.EndPoint.X));
                    lineElement.SetAttribute("EndPoint.Y", ConvertDoubleToString(stroke.EndPoint.Y));
                    lineElement.SetAttribute("EndPoint.Z", ConvertDoubleToString(stroke.EndPoint.Z));
                }
            }
        }

        /// <summary>
        /// Enum.ToString writes the member name. A value with no matching name is written as its
        /// number.
        /// </summary>
        public void SerializeEnumParameter<T>(XmlElement node, T value) where T : Enum
        {
            SerializeText(node, value.ToString());
        }

        public void SerializeGuid(XmlElement node, Guid Value)
        {
            SerializeText(node, Value.ToString());
        }

        /// <summary>
        /// Converts the value held by the given parameter in place, so it must receive a copy.
        /// SerializeItem passes a clone, which leaves the item's stored values in internal units.
        /// </summary>
        private void SerializeParameter(XmlElement node, Parameter parameter, Model.Enums.ParameterEnums.EUnitSystem us)
        {
            node.SetAttribute("Type", parameter.SerializeName);

            var internalUnit = UnitHelper.GetInternalUnit(parameter.Measurement);
            // The interface unit depends on the unit system us, supplied to the context through a
            // lambda.
            var currentUnit = new ItemEditorContext(() => us).GetInterfaceUnit(parameter.Measurement);

            // Segment lists are converted element by element into new lists. Holder segments go
            // through the plain converter, and the three cutter-style segment types go through
            // ConvertCutterSegments.
            if (parameter is HolderSegments hs)
            {
                parameter.ObjectValue = hs.Value
                    .Select(h => UnitConverter.Convert(h, internalUnit, currentUnit))
                    .ToList();
            }
            else if (parameter is CuttingSegments cs)
            {
                parameter.ObjectValue = UnitConverter.ConvertCutterSegments(cs.Value, internalUnit, currentUnit);
            }
            else if (parameter is ShoulderSegments ss)
            {
                parameter.ObjectValue = UnitConverter.ConvertCutterSegments(ss.Value, internalUnit, currentUnit);
            }
            else if (parameter is ShaftSegments shs)
            {
                parameter.ObjectValue = UnitConverter.ConvertCutterSegments(shs.Value, internalUnit, currentUnit);
            }
            else if (parameter.ObjectValue is double d)
            {
                parameter.ObjectValue = UnitConverter.Convert(d, internalUnit, currentUnit);
            }

            // The parameter receives this serializer so it can write its value through the helpers
            // above.
            parameter.Serialize(node, this);
        }

        /// <summary>
        /// Call this only once per Serializer, because an XmlDocument accepts a single root element
        /// and a second Library root would throw.
        /// </summary>
        public void SerializeLibrary(Library library)
        {
            var root = XmlDoc.CreateElement("Library");
            XmlDoc.AppendChild(root);
            root.SetAttribute("Version", SerializeUInt(VERSION));
            SerializeCharToLibrary(root, "ListOrderChar", library.ListOrderChar);
            SerializeItems(root, library);
        }

        private void SerializeCharToLibrary(XmlElement node, string name, char val)
        {
            node.SetAttribute(name, val.ToString());
        }

        public void SerializeItems(XmlElement parentNode, IEnumerable<LibraryItem> items)
        {
            // Each group's key type name becomes the element name of its items, and that name
            // later drives the type-based dispatch in SerializeItem.
            foreach (var group in DataTypeHandler.GroupLibraryItemsByBaseType(items))
            {
                // Within a group, items are ordered by the value of their ItemNumber parameter.
                foreach (var item in group.OrderBy(v => v.Parameters.Get<ItemNumber>()))
                {
                    var itemTypeName = group.Key.Name;
                    XmlElement itemNode = XmlDoc.CreateElement(itemTypeName);
                    parentNode.AppendChild(itemNode);
                    // Library output always passes true, so values are converted to each item's
                    // own unit system.
                    SerializeItem(itemNode, item, true);
                }
            }
        }

        /// <summary>
        /// Serializes the parameters of an item into the given node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="item">The item.</param>
        /// <param name="toExternal">If true, the values are converted to the item's unit system for the external interface.</param>
        public void SerializeItem(XmlElement node, LibraryItem item, bool toExternal = false)
        {
            // Assemblies get no Type attribute, while every other item records its concrete class
            // name.
            if (!(item is Model.LibraryItems.Assembly))
            {
                node.SetAttribute("Type", item.GetType().Name);
            }

            // For each parameter create a parameter child node and store all as child nodes in the item node.
            foreach (var par in item.Parameters.Values.ToList())
            {
                // Meta parameters are never written.
                if (par is IMetaParameter)
                {
                    continue;
                }

                // Parameters that this item type does not mark as valid are left out.
                if (!item.ValidParameters[par.GetType()])
                {
                    continue;
                }

                XmlElement parameterNode = CreateChildElement("Parameter", node);
                // With toExternal true, the item's ItemUnitSystem value is used, or the zero
                // EUnitSystem value if that parameter is missing. With toExternal false, the zero
                // value is always used.
                SerializeParameter(parameterNode, par.Clone(),
                    toExternal ? item.Parameters.GetParameter<ItemUnitSystem>()?.Value ?? 0 : 0);
            }

            // Dispatches on the element name, meaning the base-type name given by SerializeItems.
            // Unknown types add nothing, and the component case adds the component tree.
            DataTypeHandler.BaseTypeBasedInvoke(node.Name, (node, item),
                (_) => // Case unknown item type
                {
                    return Helpers.Void.Type;
                },
                (nodeAndItem) => // Component
                {
                    var (componentElement, componentItem) = nodeAndItem;
                    SerializeComponentTree(componentElement, componentItem);
                    return Helpers.Void.Type;
                });
        }

        private void SerializeComponentTree(XmlElement node, LibraryItem item)
        {
            // Only an Assembly whose Root is set gets a ComponentTree element.
            if (item is Model.LibraryItems.Assembly asm && asm.Root != null)
            {
                XmlElement componentTreeNode = CreateChildElement("ComponentTree", node);
                SerializeComponentNode(componentTreeNode, asm.Root);
            }
        }

        private void SerializeComponentNode(XmlElement xmlParentNode, Model.LibraryItems.Assembly.ComponentNode componentNode)
        {
            // A node without a component is dropped together with its entire subtree.
            if (componentNode.Component == null)
            {
                return;
            }

            XmlElement xmlComponentNode = CreateChildElement("ComponentNode", xmlParentNode);
            // The component is referenced only by its ItemGuid, not written out in full.
            xmlComponentNode.SetAttribute("Guid",
                componentNode.Component.Parameters.Get<ItemGuid>().ToString());

            // If the node has children, serialize its connections recursively
            if (!componentNode.IsLeaf)
            {
                // Each connection becomes a Connection element named by its key, holding the
                // connected node. The recursion depth follows the depth of the tree.
                foreach (var connection in componentNode)
                {

                    /// <remarks>
                    /// we need at least Name and a ComponentNode
                    /// if the node is not a leaf node (e.g. if it has children), then we need
                    /// to recursively call this routine to serialize the children, too!
                    ///     <Connection Name="Holder">
                    ///       <ComponentNode Guid="037fbb50-2a0f-400c-9520-0eae0cc43a5d" />
                    ///     </Connection>
                    /// </remarks>
                    XmlElement xmlConnectionNode = CreateChildElement("Connection", xmlComponentNode);
                    xmlConnectionNode.SetAttribute("Name", connection.Key);

                    SerializeComponentNode(xmlConnectionNode, connection.Value);
                }
            }
        }

        /// <summary>
        /// Writes the coordinates as invariant-culture X, Y and Z attributes on the given node
        /// instead of as text content.
        /// </summary>
        public void SerializePointParameter(XmlElement node, Point value)
        {
            node.SetAttribute("X", ConvertDoubleToString(value.X));
            node.SetAttribute("Y", ConvertDoubleToString(value.Y));
            node.SetAttribute("Z", ConvertDoubleToString(value.Z));
        }
    }
}
