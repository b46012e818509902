/*
 * Rewrites an older tool library XML string into the current layout before it is deserialized.
 * Upgrade loads the text into an XmlDocument and runs its root element through a fixed chain of
 * in-place steps. These steps drop old library attributes, flatten wrapper nodes, rename elements,
 * parameter types and item types, and then append cutter parameters derived from stored values and
 * from default instances. Last, the old ball, bull-nose and flat mill types are folded into
 * EndMill. Each step reads what earlier steps wrote, so their order matters, and the returned
 * document is the one that was modified.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.LibraryItems.Cutters.Drill;
using ToolManager.Model.LibraryItems.Cutters.Mill;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;

namespace ToolManager.Serialization
{
	/// <summary>
	/// Holds no state; each Upgrade call works only on the document it creates.
	/// </summary>
	public class Upgrader
	{
		public Upgrader()
		{
		}


		/// <summary>
		/// str must be well-formed XML, or LoadXml throws. Wrappers are flattened before Tool and
		/// Mill become Cutter, so nested items are renamed too. ToolType becomes CutterType before
		/// EnsureItemTypes reads it, and Type attributes exist before EnsureItemTypeNames maps
		/// them. FixCutterParameters matches the old BallMill, BullNoseMill and FlatMill names, so
		/// EnforceNewCutterType, which replaces them, must run after it.
		/// </summary>
		public XmlDocument Upgrade(string str,DeserializeErrorInformation errors)
		{
			XmlDocument newToolLibraryDoc = new XmlDocument();
			newToolLibraryDoc.LoadXml(str);
			XmlElement libraryNode = newToolLibraryDoc.DocumentElement;


			EnsureLibraryVersion(libraryNode);

			RemoveLibraryName(libraryNode);

			RemoveLibraryType(libraryNode);

			RemoveComponentsNode(libraryNode);


			EnsureCutterNames(libraryNode);

			UpdateParameterTypeNames(libraryNode);

			EnsureItemTypes(libraryNode);

			EnsureItemTypeNames(libraryNode);

			EnsureComponentParameters(libraryNode);

			FixCutterParameters(libraryNode, errors);

			EnforceNewCutterType(libraryNode);


			return newToolLibraryDoc;
		}


		/// <summary>
		/// A missing or empty Version counts as 0, and any other text goes through uint.Parse,
		/// which throws if it is not an unsigned integer. The attribute is only raised to
		/// Serializer.VERSION and never lowered, so a newer file keeps its number.
		/// </summary>
		private void EnsureLibraryVersion(XmlElement libraryNode)
		{
			string versionString = libraryNode.GetAttribute("Version");
			uint version = versionString != ""?uint.Parse(versionString):0;
			if (version < Serializer.VERSION)
			{
				libraryNode.SetAttribute("Version",Serializer.VERSION.ToString());
			}
		}


		/// <summary>
		/// Name and Type are no longer kept on the library root element.
		/// </summary>
		private void RemoveLibraryName(XmlElement libraryNode)
		{
			if (libraryNode.GetAttribute("Name") != "")
			{
				libraryNode.RemoveAttribute("Name");
			}
		}


		private void RemoveLibraryType(XmlElement libraryNode)
		{
			libraryNode.RemoveAttribute("Type");
		}


		/// <summary>
		/// Children of a Components or Tools wrapper are deep-cloned onto the end of the library
		/// element and the wrapper is then removed. Later steps look only at direct children of the
		/// root, so this brings those items into their reach.
		/// </summary>
		private void RemoveComponentsNode(XmlElement libraryNode)
		{
			foreach (XmlElement xmlNode in libraryNode.ChildNodes.OfType<XmlElement>())
			{
				if (xmlNode.Name == "Components" || xmlNode.Name == "Tools")
				{
					foreach (XmlElement compNode in xmlNode.ChildNodes.OfType<XmlElement>())
					{
						libraryNode.AppendChild(compNode.CloneNode(true));
					}

					libraryNode.RemoveChild(xmlNode);
				}
			}
		}


		/// <summary>
		/// Each Tool or Mill is replaced by a Cutter holding deep clones of its child elements;
		/// attributes and text of the old element are not carried over. The new node goes to the
		/// end of the root. ToList takes a snapshot first because the loop adds and removes
		/// children of the same parent.
		/// </summary>
		private void EnsureCutterNames(XmlElement libraryNode)
		{
			foreach (XmlElement toolNode in libraryNode.OfType<XmlElement>().Where(c => c.Name == "Tool" || c.Name == "Mill").ToList())
			{
				XmlElement newCutterNode = libraryNode.OwnerDocument.CreateElement("Cutter");

				foreach (XmlElement toolChild in toolNode.ChildNodes.OfType<XmlElement>())
				{
					newCutterNode.AppendChild(toolChild.CloneNode(true));
				}

				libraryNode.AppendChild(newCutterNode);
				libraryNode.RemoveChild(toolNode);
			}
		}


		private void UpdateParameterTypeNames(XmlElement libraryNode)
		{
			// Maps legacy parameter type names to current ones, and names not listed pass through
			// unchanged. Diameter becomes FluteDiameter here, ahead of the cutter fixes.
			string ConvertAlias(string p)
			{
				switch(p)
				{
					case "ToolType" : return "CutterType";
					case "ComponentUnitSystem" :
					case "ToolUnitSystem" :
						return "ItemUnitSystem";
					case "ComponentNumber" :
					case "ToolNumber" :
						return "ItemNumber";
					case "ComponentId":
					case "ToolId":
						return "ItemId";
					case "ComponentGuid" :
					case "ToolGuid" :
						return "ItemGuid";
					case "TaperHeight" :
						return "TaperLength";
					case "Diameter" :
						return "FluteDiameter";
					default:
						return p;
				}
			}

			// Only Parameter elements that are direct children of each root child are renamed.
			foreach (XmlElement xmlNode in libraryNode.ChildNodes.OfType<XmlElement>())
			{
				foreach (XmlElement xmlParameterNode in xmlNode.ChildNodes.OfType<XmlElement>().Where(pc => pc.Name == "Parameter").ToList())
				{
					// A Parameter with no Type attribute reads as an empty string and is written
					// back with an empty Type attribute.
					string param = xmlParameterNode.GetAttribute("Type");
					string paramOut = ConvertAlias(param);
					xmlParameterNode.SetAttribute("Type",paramOut);
				}
			}
		}


		/// <summary>
		/// Appends a Filename Parameter holding an empty text node to every root child, including
		/// holders and assemblies, when it lacks a usable one.
		/// </summary>
		private void EnsureComponentParameters(XmlElement libraryNode)
		{
			foreach (XmlElement xmlNode in libraryNode.ChildNodes.OfType<XmlElement>())
			{
				XmlElement filenameParameter = xmlNode.ChildNodes.OfType<XmlElement>().Where(p => p.Name == "Parameter").ToList().Where(flp => flp.GetAttribute("Type") == "Filename").FirstOrDefault();

				// Both flags hold when no Filename parameter exists or the first one has no child
				// node, so an existing one with text is left alone.
				bool filenameIsNull = filenameParameter?.FirstChild == null;

				bool isDefaultFilename = string.IsNullOrEmpty(filenameParameter?.InnerText);

				if (filenameIsNull && isDefaultFilename)
				{
					XmlElement filenameNode = libraryNode.OwnerDocument.CreateElement("Parameter");
					filenameNode.SetAttribute("Type","Filename");
					XmlText newFilenameValueNode = libraryNode.OwnerDocument.CreateTextNode("");
					filenameNode.AppendChild(newFilenameValueNode);
					xmlNode.AppendChild(filenameNode);
				}
			}
		}


		/// <summary>
		/// Assemblies are skipped. A Cutter without a Type attribute takes the text of its first
		/// CutterType parameter, or FlatMill if there is none, and a Holder without one becomes
		/// MillingHolder. All CutterType parameters are then removed even when Type was already
		/// set, so the attribute becomes the only place the type is kept.
		/// </summary>
		private void EnsureItemTypes(XmlElement libraryNode)
		{
			foreach (XmlElement xmlNode in libraryNode.ChildNodes.OfType<XmlElement>())
			{
				if (xmlNode.Name == "Assembly")
				{
					continue;
				}

				List<XmlElement> BaseParameters = xmlNode.ChildNodes.OfType<XmlElement>().Where(p => p.Name == "Parameter").ToList();

				List<XmlElement> cutterTypeParameters = BaseParameters.Where(ctp => ctp.GetAttribute("Type") == "CutterType").ToList();

				if (!xmlNode.HasAttribute("Type"))
				{
					if (xmlNode.Name == "Cutter")
					{
						if (cutterTypeParameters.Any())
						{
							// The first child of the CutterType parameter must be a text node;
							// otherwise the as-cast gives null and reading Value throws.
							string value = (cutterTypeParameters.First().FirstChild as XmlText).Value;
							xmlNode.SetAttribute("Type",value);
						}
						else
						{
							xmlNode.SetAttribute("Type","FlatMill");
						}
					}
					else if (xmlNode.Name == "Holder")
					{
						xmlNode.SetAttribute("Type","MillingHolder");
					}
				}

				foreach (XmlElement typeParameter in cutterTypeParameters)
				{
					xmlNode.RemoveChild(typeParameter);
				}
			}
		}


		/// <summary>
		/// Replaces legacy short type names with current class names taken from typeof, so they
		/// follow the class names. Other values, including a missing Type, are left unchanged.
		/// </summary>
		private void EnsureItemTypeNames(XmlElement libraryNode)
		{
			foreach (XmlElement xmlNode in libraryNode.ChildNodes.OfType<XmlElement>())
			{
				string type = xmlNode.GetAttribute("Type");
				switch (type)
				{
					case "Drill" :
						xmlNode.SetAttribute("Type",typeof(CommonDrill).Name);
						break;
					case "TapMill" :
						xmlNode.SetAttribute("Type",typeof(ThreadMill).Name);
						break;
					case "InsertC" :
						xmlNode.SetAttribute("Type",typeof(TurningInsertC).Name);
						break;
					case "InsertD" :
						xmlNode.SetAttribute("Type",typeof(TurningInsertD).Name);
						break;
					case "InsertK" :
						xmlNode.SetAttribute("Type",typeof(TurningInsertK).Name);
						break;
					case "InsertL" :
						xmlNode.SetAttribute("Type",typeof(TurningInsertL).Name);
						break;
					case "InsertR" :
						xmlNode.SetAttribute("Type",typeof(TurningInsertR).Name);
						break;
					case "InsertS" :
						xmlNode.SetAttribute("Type",typeof(TurningInsertS).Name);
						break;
					case "InsertT" :
						xmlNode.SetAttribute("Type",typeof(TurningInsertT).Name);
						break;
					case "InsertV" :
						xmlNode.SetAttribute("Type",typeof(TurningInsertV).Name);
						break;
					case "InsertW" :
						xmlNode.SetAttribute("Type",typeof(TurningInsertW).Name);
						break;
				}
			}
		}


		/// <summary>
		/// For each Cutter whose Type resolves to a library item class, a default instance shows
		/// which parameters the type accepts and what their default values are. Missing or
		/// default-valued dimensions are then derived from the stored ones and appended. Cutters
		/// with an unknown Type are left untouched.
		/// </summary>
		private void FixCutterParameters(XmlElement libraryNode,DeserializeErrorInformation errors)
		{
			foreach (XmlElement cutter in libraryNode.ChildNodes.OfType<XmlElement>().Where(c => c.Name == "Cutter").ToList())
			{
				Deserializer deserializer = new Deserializer();

				Type type = DataTypeHandler.GetLibraryItemType(cutter.GetAttribute("Type"));

				if (type != null)
				{
					LibraryItem dummyCutter = LibraryItem.GenerateFromType(type);

					if (dummyCutter != null)
					{
						// get all valid cutter parameters for each type of cutter
						bool shoulderLengthPossible = dummyCutter.ValidParameters.Contains<ShoulderLength>();
						bool taperLengthPossible = dummyCutter.ValidParameters.Contains<TaperLength>();
						bool shoulderDiameterPossible = dummyCutter.ValidParameters.Contains<ShoulderDiameter>();
						bool tipLengthPossible = dummyCutter.ValidParameters.Contains<TipLength>();

						bool isMill = dummyCutter is Mill;
						bool isDrill = dummyCutter is Drill;

						// variables
						bool shoulderDiameterIsGiven = false;
						bool tipLengthIsGiven = false;
						bool fluteLengthIsGiven = false;
						bool numberOfThreadTeethIsGiven = false;


						// This snapshot is taken once, so parameters appended later by
						// DefineParamWithValue are not seen by GetParamFromXml. Every lookup below
						// therefore sees the values as loaded.
						List<XmlElement> parameters =
							cutter.ChildNodes.OfType<XmlElement>().Where(p => p.Name == "Parameter").ToList();


						/// <summary>
						/// Returns the XmlElement parameter, which is defined by its parameterName.
						/// If the parameter is not available, null is returned.
						/// </summary>
						XmlElement GetParamFromXml(string parameterName)
						{
							return parameters.Where(flp => flp.GetAttribute("Type") == parameterName).FirstOrDefault();
						}


						XmlElement fluteLengthParameter = GetParamFromXml("FluteLength");
						XmlElement shoulderLengthParameter = GetParamFromXml("ShoulderLength");
						XmlElement fluteDiameterParameter = GetParamFromXml("FluteDiameter");
						XmlElement shaftDiameterParameter = GetParamFromXml("ShaftDiameter");
						XmlElement diameterParameter = GetParamFromXml("Diameter");
						XmlElement shoulderDiameterParameter = GetParamFromXml("ShoulderDiameter");
						XmlElement tipLengthParameter = GetParamFromXml("TipLength");
						XmlElement numberOfThreadTeethParameter = GetParamFromXml("NumberOfThreadTeeth");



						// These cutter types get no ShoulderDiameter copied from the flute
						// diameter below.
						bool isCPDCFlag = dummyCutter is ChamferMill ||
						                  dummyCutter is FormMill ||
						                  dummyCutter is LollipopMill ||
						                  dummyCutter is CenterDrill ||
						                  dummyCutter is Counterbore ||
						                  dummyCutter is Reamer;


						// ShoulderDiameter / Given?
						if (shoulderDiameterParameter != null &&
						    dummyCutter.Parameters.GetParameter<ShoulderDiameter>() != null)
						{
							// The IsGiven flags become true only when the stored value equals the
							// default instance's value, meaning the file still carries the
							// default. A missing parameter or a different value leaves them false.
							shoulderDiameterIsGiven = deserializer.DeserializeDouble(shoulderDiameterParameter) ==
							                          dummyCutter.Parameters.GetParameter<ShoulderDiameter>()?.Value;
						}

						// TipLength / Given?
						if (tipLengthParameter != null &&
						    dummyCutter.Parameters.GetParameter<TipLength>() != null)
						{
							tipLengthIsGiven = deserializer.DeserializeDouble(tipLengthParameter) ==
							                   dummyCutter.Parameters.GetParameter<TipLength>()?.Value;
						}

						// FluteLength / Given?
						if (fluteLengthParameter != null &&
						    dummyCutter.Parameters.GetParameter<FluteLength>() != null)
						{
							fluteLengthIsGiven = deserializer.DeserializeDouble(fluteLengthParameter) ==
							                     dummyCutter.Parameters.GetParameter<FluteLength>()?.Value;
						}

						// NumberOfThreadTeeth / Given?
						if (numberOfThreadTeethParameter != null &&
						    dummyCutter.Parameters.GetParameter<NumberOfThreadTeeth>() != null)
						{
							numberOfThreadTeethIsGiven = deserializer.DeserializeDouble(numberOfThreadTeethParameter) ==
							                             dummyCutter.Parameters.GetParameter<NumberOfThreadTeeth>()?.Value;
						}

						// ShoulderDiameter is appended when the file has none or still holds the
						// default. A SlotMill copies its shaft diameter, the types listed above
						// get nothing, and the rest copy the flute diameter.
						if (shoulderDiameterPossible)
						{
							if ((shoulderDiameterIsGiven || shoulderDiameterParameter == null))
							{
								if (dummyCutter is SlotMill)
								{
									DefineParamWithValue("ShoulderDiameter", deserializer.DeserializeDouble(shaftDiameterParameter));
								}
								else if (!isCPDCFlag)
								{
									DefineParamWithValue("ShoulderDiameter", deserializer.DeserializeDouble(fluteDiameterParameter));
								}
							}
						}

                        

						// TipLength for CenterDrill
						if (tipLengthPossible && dummyCutter is CenterDrill && tipLengthIsGiven)
						{
							XmlElement taperAngleParameter = GetParamFromXml("TaperAngle");
							XmlElement centerDrillTypeParameter = GetParamFromXml("CenterDrillType");
							// The stored TaperAngle is replaced by its complement before the
							// tangent is taken, while BellTaperAngle below is used as stored.
							double taperAngle = 90 - deserializer.DeserializeDouble(taperAngleParameter);
							double fluteLength = deserializer.DeserializeDouble(fluteLengthParameter);
							double tipLength = 0;

							if (deserializer.DeserializeEnumParameter<ECenterDrillType>(centerDrillTypeParameter) ==
							    ECenterDrillType.Plain)
							{
								// For a plain center drill, tip length is the flute length minus
								// the axial length of the cone from flute diameter to shaft
								// diameter. With shaft 6, flute diameter 2 and TaperAngle 60, the
								// angle becomes 30°, and (6-2)/2/tan 30° ≈ 3.46. A flute length of
								// 10 then gives TipLength ≈ 6.54.
								double tipTaperLength = (deserializer.DeserializeDouble(shaftDiameterParameter) -
								                         deserializer.DeserializeDouble(fluteDiameterParameter)) / 2 /
								                        Math.Tan(taperAngle.ToRad());
								tipLength = fluteLength - tipTaperLength;
							}
							else
							{
								// Other center drill types step through a bell diameter, so both
								// the flute-to-bell cone and the bell-to-shaft cone are
								// subtracted.
								XmlElement bellDiameterParameter = GetParamFromXml("BellDiameter");
								XmlElement bellTaperAngleParameter = GetParamFromXml("BellTaperAngle");

								double tipTaperLength = (deserializer.DeserializeDouble(bellDiameterParameter) -
								                         deserializer.DeserializeDouble(fluteDiameterParameter)) / 2 /
								                        Math.Tan(taperAngle.ToRad());
								double bellTaperLength = (deserializer.DeserializeDouble(shaftDiameterParameter) -
								                          deserializer.DeserializeDouble(bellDiameterParameter)) / 2 /
								                         Math.Tan(deserializer.DeserializeDouble(bellTaperAngleParameter).ToRad());

								tipLength = fluteLength - tipTaperLength - bellTaperLength;
							}

							DefineParamWithValue("TipLength", tipLength);
						}


						// ShoulderLength, BodyLength
						if (fluteLengthParameter != null)
						{
							// A missing ShoulderLength defaults to twice the flute length and a
							// missing BodyLength to three times it, so a flute length of 10 gives
							// 20 and 30. BodyLength is added only for drills and mills.
							if (shoulderLengthParameter == null && shoulderLengthPossible)
							{
								DefineParamWithValue("ShoulderLength", deserializer.DeserializeDouble(fluteLengthParameter) * 2);// shoulder length is multiplied by 2
							}

							// special case for counterbore
							if (shoulderLengthPossible && dummyCutter is Counterbore)
							{
								DefineParamWithValue("ShoulderLength", deserializer.DeserializeDouble(fluteLengthParameter));
							}

							if (GetParamFromXml("BodyLength") == null && (isDrill || isMill)) // add body length
								DefineParamWithValue("BodyLength", deserializer.DeserializeDouble(fluteLengthParameter) * 3);// body length is multiplied by 3

							if (dummyCutter is ChamferMill)
							{
								XmlElement chamferTypeParameter = GetParamFromXml("ChamferType");

								// For a single-angled chamfer mill, the cone from flute diameter
								// to tip diameter must fit within the flute. Flute diameter 10,
								// tip diameter 2 and TaperAngle 45° give (10-2)/2/tan 45° = 4, so
								// a stored flute length of 3 gets a FluteLength of 4 appended. The
								// angle is converted to radians by dividing by 180/π.
								if (deserializer.DeserializeEnumParameter<EChamferType>(chamferTypeParameter) == EChamferType.SingleAngled)
								{
									double fluteDiameter = deserializer.DeserializeDouble(GetParamFromXml("FluteDiameter"));
									double taperAngle = deserializer.DeserializeDouble(GetParamFromXml("TaperAngle"));
									double tipDiameter = deserializer.DeserializeDouble(GetParamFromXml("TipDiameter"));
									double fluteLength = deserializer.DeserializeDouble(GetParamFromXml("FluteLength"));
									double taperAngleRad = taperAngle / (180 / Math.PI);

									double taperLength = (fluteDiameter - tipDiameter) / 2 / Math.Tan(taperAngleRad);

									if (taperLength > fluteLength)
									{
										DefineParamWithValue("FluteLength",taperLength);
									}
								}
							}


							// Flute length and tooth count are tied through the thread pitch. If
							// the flute length is still the default, it becomes the tooth count
							// times the pitch rounded up (5 × 1.5 = 7.5 → 8). Otherwise, if the
							// tooth count is the default, it becomes the whole number of pitches
							// in the flute length, at least 1 (10 / 1.5 → 6).
							if (dummyCutter is ThreadMill)
							{
								double threadPitch = deserializer.DeserializeDouble(GetParamFromXml("ThreadPitch"));

								if (fluteLengthIsGiven)
								{
									double fluteLength = Math.Ceiling(deserializer.DeserializeDouble(GetParamFromXml("NumberOfThreadTeeth")) * threadPitch);
									DefineParamWithValue("FluteLength",fluteLength);
								}
								else if (numberOfThreadTeethIsGiven)
								{
									double numberOfThreadTeeth = Math.Max(Math.Floor(deserializer.DeserializeDouble(GetParamFromXml("FluteLength")) / threadPitch),1);
									DefineParamWithValue("NumberOfThreadTeeth",numberOfThreadTeeth);
								}
							}
						}

						// ShaftDiameter
						if (shaftDiameterParameter == null && (diameterParameter ?? fluteDiameterParameter) != null && dummyCutter.ValidParameters.Contains<ShaftDiameter>())
						{
							DefineParamWithValue("ShaftDiameter",deserializer.DeserializeDouble(diameterParameter ?? fluteDiameterParameter));
						}

						// TaperLength
						XmlElement taperLengthParameter = GetParamFromXml("TaperLength");
						// A missing TaperLength is written as 0 when the type accepts it.
						if (taperLengthPossible && taperLengthParameter == null)
						{
							DefineParamWithValue("TaperLength",0.0);
						}


						// This element is created for every cutter but appended only for the three
						// mill types below, with the corner type stored as the enum's integer
						// value in invariant culture. The legacy type names still apply here
						// because EnforceNewCutterType renames them afterwards.
						XmlElement cornerTypeParameter = libraryNode.OwnerDocument.CreateElement("Parameter");

						switch (cutter.GetAttribute("Type"))
						{
							case "BallMill" :
								cornerTypeParameter.SetAttribute("Type","EndMillCornerType");
								XmlText newValue = libraryNode.OwnerDocument.CreateTextNode(((int)EEndMillCornerType.Ball).ToString(CultureInfo.InvariantCulture));
								cornerTypeParameter.AppendChild(newValue);
								cutter.AppendChild(cornerTypeParameter);
								break;
							case "BullNoseMill" :
								cornerTypeParameter.SetAttribute("Type","EndMillCornerType");
								newValue = libraryNode.OwnerDocument.CreateTextNode(((int)EEndMillCornerType.Bull).ToString(CultureInfo.InvariantCulture));
								cornerTypeParameter.AppendChild(newValue);
								cutter.AppendChild(cornerTypeParameter);
								break;
							case "FlatMill" :
								cornerTypeParameter.SetAttribute("Type","EndMillCornerType");
								newValue = libraryNode.OwnerDocument.CreateTextNode(((int)EEndMillCornerType.Flat).ToString(CultureInfo.InvariantCulture));
								cornerTypeParameter.AppendChild(newValue);
								cutter.AppendChild(cornerTypeParameter);
								break;
						}
					}
				}

				// Local helper shared by the steps above. It always appends a new Parameter to the
				// current cutter and never edits or removes an existing one with the same Type.
				// The value is written in invariant culture, so it uses a '.' decimal separator on
				// any machine.
				void DefineParamWithValue(string parameterName,double value)
				{
					XmlElement xmlElement = libraryNode.OwnerDocument.CreateElement("Parameter");
					xmlElement.SetAttribute("Type",parameterName);
					XmlText newValue = libraryNode.OwnerDocument.CreateTextNode(value.ToString(CultureInfo.InvariantCulture));
					xmlElement.AppendChild(newValue);
					cutter.AppendChild(xmlElement);
				}
			}
		}


		/// <summary>
		/// Replaces BallMill, BullNoseMill and FlatMill with EndMill and records the difference as
		/// a CornerRadius parameter; other cutter types are unchanged.
		/// </summary>
		private void EnforceNewCutterType(XmlElement libraryNode)
		{
			foreach (XmlElement cutter in libraryNode.ChildNodes.OfType<XmlElement>().Where(c => c.Name == "Cutter").ToList())
			{
				XmlText newValue;
				Deserializer deserializer = new Deserializer();
				List<XmlElement> paramList = cutter.ChildNodes.OfType<XmlElement>().Where(p => p.Name == "Parameter").ToList();
				XmlElement cornerTypeParameter = libraryNode.OwnerDocument.CreateElement("Parameter");
				switch (cutter.GetAttribute("Type"))
				{
					case "BallMill" :
						cutter.SetAttribute("Type",typeof(EndMill).Name);
						XmlElement fluteDiameterParameter =
							paramList.Where(fp => fp.GetAttribute("Type") == "FluteDiameter").FirstOrDefault();
						cornerTypeParameter.SetAttribute("Type","CornerRadius");
						// The ball corner radius is half the flute diameter truncated, not
						// rounded, to four decimals: 3.33333 / 2 → floor(16666.65) / 10000 =
						// 1.6666.
						newValue = libraryNode.OwnerDocument.CreateTextNode((Math.Floor((deserializer.DeserializeDouble(fluteDiameterParameter) / 2)
						                                                                * 10000)
						                                                     / 10000).ToString(CultureInfo.InvariantCulture));
						cornerTypeParameter.AppendChild(newValue);
						cutter.AppendChild(cornerTypeParameter);
						break;
					case "BullNoseMill" :
						// No CornerRadius is added here, so a bull-nose mill keeps whatever
						// parameters it already has.
						cutter.SetAttribute("Type",typeof(EndMill).Name);
						break;
					case "FlatMill" :
						cutter.SetAttribute("Type",typeof(EndMill).Name);
						cornerTypeParameter.SetAttribute("Type","CornerRadius");
						// A flat mill gets a corner radius of 0.
						newValue = libraryNode.OwnerDocument.CreateTextNode((0).ToString(CultureInfo.InvariantCulture));
						cornerTypeParameter.AppendChild(newValue);
						cutter.AppendChild(cornerTypeParameter);
						break;
				}
			}
		}
	}
}
