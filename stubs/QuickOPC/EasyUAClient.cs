// Stands in for the OPC UA client of OpcLabs QuickOPC (not served): EasyUAClient and the types
// OPCClient uses with it, served by the in-process simulated server (OpcLabs.Simulation).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using OpcLabs.BaseLib;
using OpcLabs.BaseLib.Diagnostics;
using OpcLabs.BaseLib.OperationModel;
using OpcLabs.EasyOpc.UA.AddressSpace;
using OpcLabs.EasyOpc.UA.Engine;
using OpcLabs.EasyOpc.UA.OperationModel;
using OpcLabs.Simulation;

namespace OpcLabs.EasyOpc.UA
{
    public class UAEndpointDescriptor
    {
        public UAEndpointDescriptor(string urlString) { UrlString = urlString; }

        public string UrlString { get; set; }

        public UAUserIdentity UserIdentity { get; } = new UAUserIdentity();

        public static implicit operator UAEndpointDescriptor(string urlString) => new UAEndpointDescriptor(urlString);
    }

    public class UAUserIdentity
    {
        public UAUserNameTokenInfo UserNameTokenInfo { get; } = new UAUserNameTokenInfo();
    }

    public class UAUserNameTokenInfo
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }

    /// <summary>
    /// The expanded text is kept as given and never parsed, so two node ids match here only when
    /// their texts are equal; QuickOPC parses the expanded text into namespace and identifier.
    /// </summary>
    public class UANodeId
    {
        public UANodeId(string expandedText) { ExpandedText = expandedText ?? ""; }

        public string ExpandedText { get; }

        public static explicit operator string(UANodeId nodeId) => nodeId?.ExpandedText;

        public override string ToString() => ExpandedText;
    }

    public class UANodeDescriptor
    {
        public UANodeDescriptor(string nodeIdExpandedText) { NodeId = new UANodeId(nodeIdExpandedText); }

        public UANodeId NodeId { get; }

        public static implicit operator UANodeDescriptor(string nodeIdExpandedText) => new UANodeDescriptor(nodeIdExpandedText);
    }

    /// <summary>A range of array elements, first to last index, both included.</summary>
    public class UAIndexRangeList
    {
        public int Minimum { get; private set; }

        public int Maximum { get; private set; }

        public static UAIndexRangeList OneDimension(int minimum, int maximum) =>
            new UAIndexRangeList { Minimum = minimum, Maximum = maximum };

        public override string ToString() => Minimum == Maximum ? Minimum.ToString() : Minimum + ":" + Maximum;
    }

    /// <summary>
    /// Holds only the value. The QuickOPC class also carries a status code and source and server
    /// timestamps, which this stub does not have.
    /// </summary>
    public class UAAttributeData
    {
        public UAAttributeData(object value) { Value = value; }

        public object Value { get; }

        public Type ValueType => Value == null ? typeof(object) : Value.GetType();
    }

    public class UAMonitoringParameters
    {
        public int SamplingInterval { get; set; } = 1000;
    }

    public class UASubscriptionParameters
    {
        public int PublishingInterval { get; set; } = 1000;
    }

    public class EasyUAMonitoredItemArguments
    {
        public UAEndpointDescriptor EndpointDescriptor { get; set; }

        public UANodeDescriptor NodeDescriptor { get; set; }

        public UAIndexRangeList IndexRangeList { get; set; }

        public object State { get; set; }

        public UAMonitoringParameters MonitoringParameters { get; } = new UAMonitoringParameters();

        public UASubscriptionParameters SubscriptionParameters { get; } = new UASubscriptionParameters();
    }

    public class EasyUADataChangeNotificationEventArgs : EventArgs
    {
        public EasyUADataChangeNotificationEventArgs(EasyUAMonitoredItemArguments arguments, UAAttributeData attributeData, Exception exception)
        {
            Arguments = arguments;
            AttributeData = attributeData;
            Exception = exception;
        }

        public EasyUAMonitoredItemArguments Arguments { get; }

        public UAAttributeData AttributeData { get; }

        public Exception Exception { get; }

        public bool Succeeded => Exception == null;
    }

    public delegate void EasyUADataChangeNotificationEventHandler(object sender, EasyUADataChangeNotificationEventArgs e);

    /// <summary>
    /// This stub never reads these session and retrial settings and checks the endpoint afresh on
    /// every call. QuickOPC keeps sessions open between calls and uses such values to time
    /// keep-alives, timeouts and reconnection.
    /// </summary>
    public class UAClientSessionParameters
    {
        public int KeepAliveInterval { get; set; } = 5000;

        public int SessionTimeout { get; set; } = 60000;

        public int CloseTimeout { get; set; } = 2000;

        public int RetrialDelay { get; set; } = 10000;
    }

    public class UAMonitoredItemParameters
    {
        public int RetrialDelay { get; set; } = 10000;
    }

    public class UAClientAdaptableParameters
    {
        public UAClientSessionParameters SessionParameters { get; } = new UAClientSessionParameters();

        public UAMonitoredItemParameters MonitoredItemParameters { get; } = new UAMonitoredItemParameters();
    }

    public class EasyUAClientSharedParameters
    {
        public UAClientServerEngineParameters EngineParameters { get; } = new UAClientServerEngineParameters();
    }

    /// <summary>
    /// Each call opens the session to the endpoint named (ConnectUa) and serves the request from
    /// the simulated server. Failures come back in the results, or are thrown as UAException.
    /// </summary>
    public class EasyUAClient : IDisposable
    {
        private readonly SamplerList samplers = new SamplerList();

        public static EasyUAClientSharedParameters SharedParameters { get; } = new EasyUAClientSharedParameters();

        public static UAClientAdaptableParameters AdaptableParameters { get; } = new UAClientAdaptableParameters();

        public bool Isolated { get; set; }

        public UAClientAdaptableParameters IsolatedParameters { get; } = new UAClientAdaptableParameters();

        public event EasyUADataChangeNotificationEventHandler DataChangeNotification;

        private static object Read(UAEndpointDescriptor endpoint, UANodeDescriptor node, UAIndexRangeList indexRange)
        {
            SimulatedServer.ConnectUa(endpoint);
            return SimulatedServer.ReadUa(node?.NodeId.ExpandedText, indexRange);
        }

        public ValueResult[] ReadMultipleValues(UAReadArguments[] argumentsArray) =>
            argumentsArray.Select(a =>
            {
                try { return new ValueResult(Read(a.EndpointDescriptor, a.NodeDescriptor, a.IndexRangeList)); }
                catch (OperationException e) { return new ValueResult(e); }
            }).ToArray();

        public UAAttributeDataResult[] ReadMultiple(UAReadArguments[] argumentsArray) =>
            argumentsArray.Select(a =>
            {
                try { return new UAAttributeDataResult(new UAAttributeData(Read(a.EndpointDescriptor, a.NodeDescriptor, a.IndexRangeList))); }
                catch (OperationException e) { return new UAAttributeDataResult(e); }
            }).ToArray();

        public UANodeElementCollection BrowseDataNodes(UAEndpointDescriptor endpointDescriptor) =>
            BrowseDataNodes(endpointDescriptor, SimulatedServer.RootNodeId);

        public UANodeElementCollection BrowseDataNodes(UAEndpointDescriptor endpointDescriptor, UANodeDescriptor parentNodeDescriptor) =>
            Browse(endpointDescriptor, parentNodeDescriptor, false);

        public UANodeElementCollection BrowseMethods(UAEndpointDescriptor endpointDescriptor, UANodeDescriptor parentNodeDescriptor) =>
            Browse(endpointDescriptor, parentNodeDescriptor, true);

        private static UANodeElementCollection Browse(UAEndpointDescriptor endpoint, UANodeDescriptor parent, bool methods)
        {
            SimulatedServer.ConnectUa(endpoint);
            var elements = new UANodeElementCollection();
            foreach (var node in SimulatedServer.Browse(parent.NodeId.ExpandedText, methods))
                elements.Add(new UANodeElement(new UANodeId(node.Key), node.Value));
            return elements;
        }

        public object[] CallMethod(UAEndpointDescriptor endpointDescriptor, UANodeDescriptor objectNodeDescriptor,
            UANodeDescriptor methodNodeDescriptor, object[] inputArguments, TypeCode[] inputTypeCodes)
        {
            for (int i = 0; i < inputArguments.Length; i++)
                if (i >= inputTypeCodes.Length || (inputTypeCodes[i] != TypeCode.Object && Type.GetTypeCode(inputArguments[i]?.GetType()) != inputTypeCodes[i]))
                    throw new UAException("BadTypeMismatch", "Input argument " + i + " does not match its type code.");
            return Call(endpointDescriptor, objectNodeDescriptor, methodNodeDescriptor, inputArguments);
        }

        public object[] CallMethod(UAEndpointDescriptor endpointDescriptor, UANodeDescriptor objectNodeDescriptor,
            UANodeDescriptor methodNodeDescriptor, object[] inputArguments, Type[] inputTypes)
        {
            for (int i = 0; i < inputArguments.Length; i++)
                if (i >= inputTypes.Length || !inputTypes[i].IsInstanceOfType(inputArguments[i]))
                    throw new UAException("BadTypeMismatch", "Input argument " + i + " is not of type " + (i < inputTypes.Length ? inputTypes[i].Name : "?") + ".");
            return Call(endpointDescriptor, objectNodeDescriptor, methodNodeDescriptor, inputArguments);
        }

        private static object[] Call(UAEndpointDescriptor endpoint, UANodeDescriptor objectNode, UANodeDescriptor methodNode, object[] inputs)
        {
            SimulatedServer.ConnectUa(endpoint);
            return SimulatedServer.Call(objectNode.NodeId.ExpandedText, methodNode.NodeId.ExpandedText, inputs);
        }

        /// <summary>
        /// Each item is sampled at the slower of its sampling and publishing intervals; the first
        /// value and every change raise DataChangeNotification.
        /// </summary>
        public int[] SubscribeMultipleMonitoredItems(EasyUAMonitoredItemArguments[] argumentsArray) =>
            samplers.Subscribe(argumentsArray,
                a => Math.Max(a.MonitoringParameters.SamplingInterval, a.SubscriptionParameters.PublishingInterval),
                a => Read(a.EndpointDescriptor, a.NodeDescriptor, a.IndexRangeList),
                (a, value, error) => DataChangeNotification?.Invoke(this,
                    new EasyUADataChangeNotificationEventArgs(a, error == null ? new UAAttributeData(value) : null, error)));

        public void UnsubscribeAllMonitoredItems() => samplers.Clear();

        public void Dispose() => UnsubscribeAllMonitoredItems();
    }
}

namespace OpcLabs.EasyOpc.UA.Engine
{
    public class UASmartEngineParameters
    {
        public int GarbageCollectionPeriod { get; set; } = 60000;
    }

    public class UAClientServerEngineParameters : UASmartEngineParameters
    {
        public UACertificateAcceptancePolicy CertificateAcceptancePolicy { get; } = new UACertificateAcceptancePolicy();
    }

    /// <summary>A server certificate is accepted when any is, or when its endpoint URL is listed.</summary>
    public class UACertificateAcceptancePolicy
    {
        public bool AcceptAnyCertificate { get; set; }

        public List<string> TrustedEndpointUrlStrings { get; } = new List<string>();
    }
}

namespace OpcLabs.EasyOpc.UA.AddressSpace
{
    /// <summary>
    /// Carries only the node id and display name. The QuickOPC element also describes the node
    /// further, for example its browse name and node class.
    /// </summary>
    public class UANodeElement
    {
        public UANodeElement(UANodeId nodeId, string displayName)
        {
            NodeId = nodeId;
            DisplayName = displayName;
        }

        public UANodeId NodeId { get; }

        public string DisplayName { get; }
    }

    public class UANodeElementCollection : Collection<UANodeElement> { }
}

namespace OpcLabs.EasyOpc.UA.OperationModel
{
    public class UAException : OperationException
    {
        public UAException(string statusCode, string message) : base(statusCode, message) { }
    }

    public class UAReadArguments
    {
        public UAReadArguments() { }

        public UAReadArguments(UAEndpointDescriptor endpointDescriptor, UANodeDescriptor nodeDescriptor, UAIndexRangeList indexRangeList = null)
        {
            EndpointDescriptor = endpointDescriptor;
            NodeDescriptor = nodeDescriptor;
            IndexRangeList = indexRangeList;
        }

        public UAEndpointDescriptor EndpointDescriptor { get; set; }

        public UANodeDescriptor NodeDescriptor { get; set; }

        public UAIndexRangeList IndexRangeList { get; set; }
    }

    public class UAAttributeDataResult : OperationResult
    {
        public UAAttributeDataResult(UAAttributeData attributeData) : base(null) { AttributeData = attributeData; }

        public UAAttributeDataResult(Exception exception) : base(exception) { }

        public UAAttributeData AttributeData { get; }
    }
}
