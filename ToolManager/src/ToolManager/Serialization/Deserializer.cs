/*
 * Turns library XML into a Library of items. DeserializeLibrary first passes the text through
 * Upgrader, then reads every top-level element as an item: non-assembly items first and assemblies
 * last, because an assembly's component tree looks up its components by Guid in the library being
 * filled. Each item's Parameter children are matched by their Type attribute against a table of
 * Parameter subclasses built once by reflection. Each matched parameter is read, converted from
 * the item's unit system to internal units and stored on the item. Items or parameters that come
 * back null are logged in a shared DeserializeErrorInformation and skipped, so one bad item does
 * not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using ToolManager.Helpers;
using ToolManager.Model;
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;

namespace ToolManager.Serialization
{
   public class Deserializer
   {
      public XmlDocument XmlDoc { get; set; }
      /// <summary>
      /// Characters that make DeserializeStringCheckIllegalSymbols reject a text; only the double
      /// quote is listed.
      /// </summary>
      private readonly char[] illegalChars = new char[] { '"' };
      /// <summary>
      /// Maps a serialized parameter name to a prototype instance of its class; filled on first use
      /// by GetParameterClassTable and public, so a caller may preset it.
      /// </summary>
      public Dictionary<string, Parameter> ParameterTable;

      public Deserializer()
      {
         XmlDoc = new XmlDocument();
      }

      /// <summary>
      /// An element with no children yields an empty string; otherwise the first child is expected
      /// to be a text node and its value is returned.
      /// </summary>
      public string DeserializeText(XmlElement node)
      {
         if(!node.HasChildNodes)
         {
            return "";
         }

         return (node.FirstChild as XmlText).Value;
      }

      public double DeserializeDouble(XmlElement node)
      {
         return ConvertStringToDouble(DeserializeText(node));
      }

      /// <summary>
      /// Parsed with the invariant culture so "1.5" means 1.5 whatever the machine's locale; an
      /// empty string throws FormatException.
      /// </summary>
      private double ConvertStringToDouble(string p)
      {
         return Double.Parse(p, CultureInfo.InvariantCulture);
      }

      public int DeserializeInt(XmlElement node)
      {
         return Int32.Parse(DeserializeText(node));
      }

      public UInt32 DeserializeUInt(XmlElement node)
      {
         return UInt32.Parse(DeserializeText(node));
      }

      public bool DeserializeBool(XmlElement node)
      {
         return Boolean.Parse(DeserializeText(node));
      }

      public string DeserializeString(XmlElement node)
      {
         return DeserializeText(node);
      }

      /// <summary>
      /// Example: text "a;;b;" with splitter ';' splits into "a", "", "b", "" and the empty pieces
      /// are dropped, giving [a, b]. An empty element gives an empty list.
      /// </summary>
      public List<string> DeserializeListOfStrings(XmlElement node, char splitter)
      {
         var rawText = DeserializeText(node);
         if(!string.IsNullOrEmpty(rawText))
         {
            return rawText.Split(splitter).Where(s => !string.IsNullOrEmpty(s)).ToList();
         }
         return new List<string>();
      }

      /// <summary>
      /// Returns null instead of the text when it contains any character from illegalChars, so
      /// callers must treat null as a rejected value; e.g. the text ab"c yields null.
      /// </summary>
      public string DeserializeStringCheckIllegalSymbols(XmlElement node)
      {
         var rawText = DeserializeText(node);
         if(!rawText.Any(c => illegalChars.Contains(c)))
         {
            return rawText;
         }
         else
         {
            return null;
         }
      }

      /// <summary>
      /// Only direct element children are searched; the first whose name matches exactly is
      /// returned, or null when none does.
      /// </summary>
      public XmlElement GetChildElement(string childName, XmlElement parent)
      {
         var childElementWhereParent = parent.ChildNodes.OfType<XmlElement>().Where(e => e.Name == childName);
         if(childElementWhereParent.Count() > 0)
         {
            return childElementWhereParent.First();
         }

         return null;
      }

      /// <summary>
      /// Each child element becomes one HolderSegment built from its Upper, Lower and Length
      /// attributes in that order; a missing attribute gives an empty string, which
      /// ConvertStringToDouble cannot parse.
      /// </summary>
      public List<HolderSegment> DeserializeHolderSegments(XmlElement node)
      {
         List<HolderSegment> holderSegments = new List<HolderSegment>();
         foreach (var child in node.ChildNodes.OfType<XmlElement>())
         {
            holderSegments.Add(new HolderSegment(ConvertStringToDouble(child.GetAttribute("Upper")),
                                       ConvertStringToDouble(child.GetAttribute("Lower")),
                                       ConvertStringToDouble(child.GetAttribute("Length"))
                                       )
                              );
         }
         return holderSegments;
      }

      public List<IStroke> DeserializeCutterSegments(XmlElement node)
      {
         List<IStroke> cutterSegments = new List<IStroke>();
         foreach (var child in node.ChildNodes.OfType<XmlElement>())
         {
            // Any child whose name contains "Arc" becomes an Arc from its EndPoint and
            // ThroughPoint attributes; every other child is read as a Line to its EndPoint.
            if (child.Name.Contains("Arc"))
            {
               var arc = new Arc(new Point(ConvertStringToDouble(child.GetAttribute("EndPoint.X")),
                                                            ConvertStringToDouble(child.GetAttribute("EndPoint.Y")),
                                                            ConvertStringToDouble(child.GetAttribute("EndPoint.Z"))
                                                            ),
                                                new Point(ConvertStringToDouble(child.GetAttribute("ThroughPoint.X")),
                                                            ConvertStringToDouble(child.GetAttribute("ThroughPoint.Y")),
                                                            ConvertStringToDouble(child.GetAttribute("ThroughPoint.Z"))
                                                            ),
                                                true, false, false, false);
               cutterSegments.Add(arc);
            }
            else
            {
               var line = new Line(new Point(ConvertStringToDouble(child.GetAttribute("EndPoint.X")),
                                                        ConvertStringToDouble(child.GetAttribute("EndPoint.Y")),
                                                        ConvertStringToDouble(child.GetAttribute("EndPoint.Z"))
                                                        ),
                                                true, false);
               cutterSegments.Add(line);
            }
         }
         return cutterSegments;
      }
      public T DeserializeEnumParameter<T>(XmlElement node) where T : Enum
      {
         // Enum.Parse here is case-sensitive and also accepts numeric text; an unknown name or
         // empty text throws.
         return (T)Enum.Parse(typeof(T), DeserializeText(node));
      }

      public Guid DeserializeGuid(XmlElement node)
      {
         return Guid.Parse(DeserializeText(node));
      }

      /// <summary>
      /// Reads the Guid attribute of a component tree element; a missing attribute gives an empty
      /// string and Guid.Parse throws.
      /// </summary>
      private Guid DeserializeGuidAttribute(XmlElement node)
      {
         return Guid.Parse(node.GetAttribute("Guid"));
      }

      /// <summary>
      /// Finds the Parameter child whose Type is "ItemUnitSystem", reads it or falls back to
      /// Metric, stores it on the item and returns the value so the remaining parameters can be
      /// converted with it.
      /// </summary>
      private ParameterEnums.EUnitSystem HandleItemUnitSystem(ParameterContainer parameters, XmlElement node)
      {
         var itemUnitSystemElement = node.ChildNodes.OfType<XmlElement>()
                                           .Where(c => c.Name == "Parameter" && c.GetAttribute("Type") == "ItemUnitSystem")
                                           .FirstOrDefault();

         var itemUnitSystem = (Parameter<ParameterEnums.EUnitSystem, ItemUnitSystem>)Activator.CreateInstance(typeof(ItemUnitSystem));
         if(itemUnitSystemElement != null) // if there is no matching element, it will create the default.
         {
            itemUnitSystem.Deserialize(itemUnitSystemElement, this);
         }
         else
         {
            itemUnitSystem.Value = ParameterEnums.EUnitSystem.Metric;
         }

         parameters.Set(itemUnitSystem);

         return itemUnitSystem.Value;
      }

      /// <summary>
      /// A fresh instance of the same class as the cached prototype is created, rather than reusing
      /// the prototype. Returns null for an unknown Type, for any exception while reading, and when
      /// the read value is null.
      /// </summary>
      public Parameter DeserializeParameter(XmlElement node)
      {
         var classTable = GetParameterClassTable();
         var typeName = node.GetAttribute("Type");
         if (!classTable.ContainsKey(typeName))
         {
            return null;
         }

         Type parameterType = classTable[typeName].GetType();

         try
         {
            var paramObj = (Parameter)Activator.CreateInstance(parameterType);
            paramObj.Deserialize(node, this);
            if (paramObj.ObjectValue == null) // parameters that don't have a valid value will be ignored
            {
               return null;
            }
            return paramObj;
         }
         catch (Exception)
         {
            return null;
         }
      }

      /// <summary>
      /// Converts the value from the interface unit that the item's unit system gives for this
      /// measurement into the internal unit before storing it. Segment lists are converted element
      /// by element, a plain double directly, and any other value is stored unchanged.
      /// </summary>
      private void SetParameter(Parameter parameter, ParameterContainer parameters, ParameterEnums.EUnitSystem us)
      {
         var internalUnit = UnitHelper.GetInternalUnit(parameter.Measurement);
         var currentUnit = new ItemEditorContext(new ItemEditorContext.UnitSystemProvider(() => us)).GetInterfaceUnit(parameter.Measurement);

         if (parameter is HolderSegments) // special case: handle parameters with complex types that contain units like lists, points, etc
         {
            parameter.ObjectValue = (parameter as HolderSegments).Value.Select(h => UnitConverter.Convert(h, currentUnit, internalUnit)).ToList();
         }
         else if (parameter is CuttingSegments)
         {
            parameter.ObjectValue = UnitConverter.ConvertCutterSegments((parameter as CuttingSegments).Value, currentUnit, internalUnit);
         }
         else if (parameter is ShoulderSegments)
         {
            parameter.ObjectValue = UnitConverter.ConvertCutterSegments((parameter as ShoulderSegments).Value, currentUnit, internalUnit);
         }
         else if (parameter is ShaftSegments)
         {
            parameter.ObjectValue = UnitConverter.ConvertCutterSegments((parameter as ShaftSegments).Value, currentUnit, internalUnit);
         }
         else if(parameter.ObjectValue is double)
         {
            parameter.ObjectValue = UnitConverter.Convert((parameter.ObjectValue as IConvertible).ToDouble(null), currentUnit, internalUnit);// simple case: handle base units
         }

         parameters.Set(parameter);
      }

      private void DeserializeParameters(XmlElement node, DeserializeErrorInformation errors, LibraryItem item)
      {
         /* Special Hack. We need to get out the UnitSystem before anything else, as other parameters may depend on having it available. */
         var us = item.ValidParameters.ContainsKey(typeof(ItemUnitSystem)) ? 
                        HandleItemUnitSystem(item.Parameters, node) 
                        : default(ParameterEnums.EUnitSystem) /* non-assembly parts may not have a itemUnitsystem parameter. Use default value for reference */;

         foreach (var child in node.ChildNodes.OfType<XmlElement>())
         {
            if (child.Name == "Parameter" && child.GetAttribute("Type") != "ItemUnitSystem")// ItemUnitSystem was handled as a special case before
            {
               var parameter = DeserializeParameter(child);
               // A parameter that could not be read, or whose type the item marks as not valid, is
               // dropped and the whole item element is logged as partially failed; the set keeps
               // that element once however many of its parameters fail.
               if (parameter != null && item.ValidParameters[parameter.GetType()])
               {
                  SetParameter(parameter, item.Parameters, us);
               }
               else
               {
                  // errors may be null when DeserializeItem is called directly without an error
                  // record, so nothing is logged then.
                  errors?.AddItemError(DeserializeErrorInformation.ErrorType.PartialItemFailure, node);
               }
            }
         }
      }

      /// <summary>
      /// The table is built at most once per Deserializer and reused for every parameter
      /// afterwards.
      /// </summary>
      public Dictionary<string, Parameter> GetParameterClassTable()
      {
         if (ParameterTable == null)
         {
            ParameterTable = CreateParameterClassTable();
         }
         return ParameterTable;
      }

      public Dictionary<string, Parameter> CreateParameterClassTable()
      {
         Dictionary<string, Parameter> classTable = new Dictionary<string, Parameter>();
         // Only assemblies already loaded whose full name contains "ToolManager" are scanned;
         // every non-abstract Parameter subclass in them is instantiated and keyed by its
         // SerializeName.
         var allLoadedAssemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.Contains("ToolManager")).ToList();

         foreach (var assembly in allLoadedAssemblies)
         {
            foreach (var parameterType in assembly.GetTypes().Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(Parameter))))
            {
               // A class that cannot be created without arguments, or whose SerializeName repeats
               // an earlier key so that Add throws, is left out without notice; the first class
               // found for a name is the one kept.
               try
               {
                  var par = (Parameter)Activator.CreateInstance(parameterType);
                  var name = par.SerializeName;
                  classTable.Add(name, par);
               }
               catch (Exception)
               {
               }
            }
         }

         return classTable;
      }

      /// <summary>
      /// Sums the character codes and returns the character with that code; e.g. "AB" gives 65 + 66
      /// = 131. An empty array gives code 0, and a sum above 65535 makes Convert.ToChar throw
      /// OverflowException.
      /// </summary>
      private char DeserializeCharacter(char[] characterString)
      {
         int i = 0;
         foreach (var value in characterString)
         {
            i += value;
         }
         return Convert.ToChar(i);
      }

      public Library DeserializeLibrary(string str, string path)
      {
         // One error record per library read, tied to the file path and shared by every item in
         // it.
         var errors = new DeserializeErrorInformation(path);
         var upgrader = new Upgrader();
         // Upgrader receives the raw text and the error record and returns the document that is
         // read next; that document also replaces XmlDoc.
         XmlDoc = upgrader.Upgrade(str, errors);
         return DeserializeLibrary(XmlDoc.DocumentElement, errors);
      }

      private Library DeserializeLibrary(XmlElement libraryNode, DeserializeErrorInformation errors)
      {
         var library = new Library(errors);

         DeserializeItems(libraryNode, library);

         // The text test covers the root and all its descendants, but only the root's own
         // attribute is read; if the root lacks it, GetAttribute gives an empty string and
         // ListOrderChar becomes the character with code 0.
         if (libraryNode.OuterXml.Contains("ListOrderChar"))
         {
            library.ListOrderChar = DeserializeCharacter(libraryNode.GetAttribute("ListOrderChar").ToCharArray()); // only check for old files.
         }

         return library;
      }

      private void DeserializeItems(XmlElement documentNode, Library library)
      {
         // To allow a partial deserialization, we want to split the originated document into groups of elements based on their type.
         // This will prevent all items from falling if a part holder breaks early on, which will block all assemblies.
         var groupedByType = documentNode.ChildNodes.OfType<XmlElement>()
                                                .GroupBy(node => node.HasAttribute("Type")
                                                                    ? node.GetAttribute("Type")
                                                                    : "Assembly");

         // Looks the Guid up in the library as it stands at call time, so an assembly can resolve
         // every item added before it; returns null when there is no such item or it is not a
         // Component.
         var resolver = new Func<Guid, Component>(guid =>
         {
            return library.GetItemByGuid(guid) as Component;
         });

         // first comes all items w/o assemblies, then the assemblies
         IEnumerable<XmlElement> associatedAssemblies = null;
         // Elements without a Type attribute share the "Assembly" group with those whose Type is
         // "Assembly".
         foreach (var subgroup in groupedByType)
         {
            if (subgroup.Key == "Assembly")
            {
               associatedAssemblies = subgroup; // handle at the end 
            }
            else
            {
               foreach (var item in subgroup)
               {  
                  DeserializeItemAsPartOfLibrary(item, library, resolver);
               }
            }                     
         }

         if(associatedAssemblies != null)
         {
            foreach (var item in associatedAssemblies)
            {
               DeserializeItemAsPartOfLibrary(item, library, resolver);
            }
         }
      }

      private void DeserializeItemAsPartOfLibrary(XmlElement node, Library library, Func<Guid, Component> componentTreeResolver)
      {
         // A null result is logged as a full item failure and nothing is added to the library.
         var item = DeserializeItem(node, componentTreeResolver, library.DeserializeErrorInformation);
         if(item is null)
         {
            library.DeserializeErrorInformation.AddItemError(DeserializeErrorInformation.ErrorType.ItemFailure, node);
         }
         else
         {
            library.Add(item);
         }  
      }

      public LibraryItem DeserializeItem(XmlElement node, Func<Guid, Component> componentTreeResolver, DeserializeErrorInformation errors = null) 
      {
         // An element without a Type attribute is treated as an assembly, matching the grouping in
         // DeserializeItems.
         var type = DataTypeHandler.GetLibraryItemType(node.HasAttribute("Type") ? node.GetAttribute("Type") : "Assembly");

         var item = LibraryItem.GenerateFromType(type);

         // A type the factory cannot build yields null, which DeserializeItemAsPartOfLibrary logs
         // as an ItemFailure.
         if(item is null)
         {
            return null;
         }

         DeserializeParameters(node, errors, item);

         var assembly = item as Model.LibraryItems.Assembly;
         if(assembly != null) // The following steps are needed for assemblies
         {
            // 1. Deserialize the component tree.
            this.DeserializeComponentTreeRoot(ref assembly, node, componentTreeResolver, errors);
            // The tree step sets assembly to null when any referenced component cannot be
            // resolved, so the whole assembly is discarded.
            if(assembly is null)
            {
               return null;
            }

            // 2. Enforce valid cutter point index
            if(!assembly.VerifyValidCutterPointIndex())
            {
               // An invalid cutter point index is corrected rather than rejected, and the item is
               // logged as partially failed.
               assembly.EnforceValidCutterPointIndex();
               errors?.AddItemError(DeserializeErrorInformation.ErrorType.PartialItemFailure, node);
            }
         }

         return item;
      }


      /// <summary>
      /// The first element under the ComponentTree child is the root; its Guid is resolved and
      /// attached as root, then its connections are walked. assembly is passed by ref so an
      /// unresolved Guid can null it for the caller.
      /// </summary>
      private void DeserializeComponentTreeRoot(ref Model.LibraryItems.Assembly assembly, XmlElement node, Func<Guid, Component> componentTreeResolver, DeserializeErrorInformation errors)
      {
         var componentTree = node.ChildNodes.OfType<XmlElement>()
                                                            .Where(e => e.Name == "ComponentTree")
                                                            .FirstOrDefault();
         var treeRoot = componentTree?.ChildNodes.OfType<XmlElement>().FirstOrDefault();
         if (treeRoot is null)
         {
            return;// it is an allowed state that an assembly has no component tree
         }

         var rootComponent = componentTreeResolver.Invoke(DeserializeGuidAttribute(treeRoot));
         if(rootComponent is null)
         {
            assembly = null;
            return;
         }

         assembly.AttachComponentAsRoot(rootComponent);
         DeserializeComponentTreeNode(ref assembly, rootComponent, treeRoot, componentTreeResolver, errors);
      }

      /// <summary>
      /// Depth-first walk: each Connection child names the link and wraps one component element
      /// whose Guid is resolved, attached under parent with that name, then walked for its own
      /// connections. Children with other names are skipped.
      /// </summary>
      private void DeserializeComponentTreeNode(ref Model.LibraryItems.Assembly assembly, Component parent,  XmlElement node, Func<Guid, Component> componentTreeResolver, DeserializeErrorInformation errors)
      {
         foreach(var child in node.ChildNodes.OfType<XmlElement>())
         {
            if(child.Name == "Connection")
            {
               var connectionName = child.GetAttribute("Name");
               var compNode = child.ChildNodes.OfType<XmlElement>().FirstOrDefault();

               var component = componentTreeResolver.Invoke(DeserializeGuidAttribute(compNode));
               if(component is null)
               {
                  assembly = null;
                  return;
               }
               assembly.AttachComponent(parent, component, connectionName);

               this.DeserializeComponentTreeNode(ref assembly, component, compNode, componentTreeResolver, errors);
               // A null here means a deeper level failed to resolve a component; returning at once
               // unwinds every level without attaching more components.
               if(assembly is null)
               {
                  return;
               }
            }
         }
      }

      /// <summary>
      /// Reads the X, Y and Z attributes with the invariant culture; a missing one gives an empty
      /// string, which throws.
      /// </summary>
      public Model.Geometry.Point DeserializePointParameter(XmlElement node)
      {
         return new Model.Geometry.Point(ConvertStringToDouble(node.GetAttribute("X")),
                                                   ConvertStringToDouble(node.GetAttribute("Y")),
                                                   ConvertStringToDouble(node.GetAttribute("Z")));
      }
   }
}
