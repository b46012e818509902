// Stands in for the OPC DA (classic) client of OpcLabs QuickOPC (not served): EasyDAClient and the
// types OPCClient uses with it, served by the in-process simulated server (OpcLabs.Simulation).
using System;
using System.Globalization;
using System.Linq;
using OpcLabs.BaseLib;
using OpcLabs.BaseLib.Diagnostics;
using OpcLabs.EasyOpc.DataAccess.OperationModel;
using OpcLabs.Simulation;

namespace OpcLabs.EasyOpc
{
    public class ServerDescriptor
    {
        public string MachineName { get; set; } = "";

        public string ServerClass { get; set; } = "";
    }
}

namespace OpcLabs.EasyOpc.DataAccess
{
    public class DAItemDescriptor
    {
        public string ItemId { get; set; }
    }

    public class DAGroupParameters
    {
        public int RequestedUpdateRate { get; set; } = 1000;
    }

    /// <summary>Value, timestamp and quality of one item (the simulated server gives good quality).</summary>
    public class DAVtq
    {
        public DAVtq(object value) { Value = value; }

        public object Value { get; }

        public Type ValueType => Value == null ? typeof(object) : Value.GetType();

        public string DisplayValue() => Convert.ToString(Value, CultureInfo.CurrentCulture);
    }

    public class EasyDAItemChangedEventArgs : EventArgs
    {
        public EasyDAItemChangedEventArgs(DAItemGroupArguments arguments, DAVtq vtq, Exception exception)
        {
            Arguments = arguments;
            Vtq = vtq;
            Exception = exception;
        }

        public DAItemGroupArguments Arguments { get; }

        public DAVtq Vtq { get; }

        public Exception Exception { get; }

        public bool Succeeded => Exception == null;
    }

    public delegate void EasyDAItemChangedEventHandler(object sender, EasyDAItemChangedEventArgs e);

    /// <summary>
    /// Each call connects to the server named (ConnectDa) and is served by the simulated server;
    /// failures come back in the results.
    /// </summary>
    public class EasyDAClient : IDisposable
    {
        private readonly SamplerList samplers = new SamplerList();

        public event EasyDAItemChangedEventHandler ItemChanged;

        private static object Read(DAReadItemArguments arguments)
        {
            SimulatedServer.ConnectDa(arguments.ServerDescriptor);
            return SimulatedServer.ReadDa(arguments.ItemDescriptor.ItemId);
        }

        public DAVtqResult[] ReadMultipleItems(DAReadItemArguments[] argumentsArray) =>
            argumentsArray.Select(a =>
            {
                try { return new DAVtqResult(new DAVtq(Read(a))); }
                catch (OperationException e) { return new DAVtqResult(e); }
            }).ToArray();

        /// <summary>Each item is sampled at its group's update rate; the first value and every change raise ItemChanged.</summary>
        public int[] SubscribeMultipleItems(DAItemGroupArguments[] argumentsArray) =>
            samplers.Subscribe(argumentsArray, a => a.GroupParameters.RequestedUpdateRate, Read,
                (a, value, error) => ItemChanged?.Invoke(this, new EasyDAItemChangedEventArgs(a, error == null ? new DAVtq(value) : null, error)));

        public void UnsubscribeAllItems() => samplers.Clear();

        public void Dispose() => UnsubscribeAllItems();
    }
}

namespace OpcLabs.EasyOpc.DataAccess.OperationModel
{
    public class DAReadItemArguments
    {
        public ServerDescriptor ServerDescriptor { get; } = new ServerDescriptor();

        public DataAccess.DAItemDescriptor ItemDescriptor { get; } = new DataAccess.DAItemDescriptor();
    }

    public class DAItemGroupArguments : DAReadItemArguments
    {
        public DataAccess.DAGroupParameters GroupParameters { get; } = new DataAccess.DAGroupParameters();

        public object State { get; set; }
    }

    public class EasyDAItemSubscriptionArguments : DAItemGroupArguments { }

    public class DAVtqResult : OperationResult
    {
        public DAVtqResult(DataAccess.DAVtq vtq) : base(null) { Vtq = vtq; }

        public DAVtqResult(Exception exception) : base(exception) { }

        public DataAccess.DAVtq Vtq { get; }
    }
}
