// Stands in for the machine objects of the DNC COM library (not served): the stored connection list,
// Connect / ConnectRequest / Disconnect with the machine-state events, and GetInterface, which hands out
// the interfaces of the simulated controller (Controller.cs) at the connection's host.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Threading.Tasks;

namespace HeidenhainDNCLib
{
    /// <summary>The out-of-process machine object.</summary>
    public class JHMachine : IConnectionPointContainer
    {
        readonly ConnectionPoint<_IJHMachineEvents2> stateEvents;
        readonly object sync = new object();
        DNC_STATE state = DNC_STATE.DNC_STATE_NOT_INITIALIZED;
        JHConnection connection;
        Controller controller;
        int request;

        public JHMachine()
        {
            stateEvents = new ConnectionPoint<_IJHMachineEvents2>(this);
        }

        public IJHConnectionList ListConnections() => new JHConnectionList();

        /// <summary>Connects at once; throws when the connection or its host can't be reached.</summary>
        public void Connect(string name)
        {
            JHConnection found = JHConnectionList.Find(name);
            Controller at = Controller.At(found.Host);
            if (at == null)
            {
                throw Error.Fail("Host " + found.Host + " of connection " + name + " is not available");
            }
            int ticket;
            lock (sync) ticket = ++request;
            Attach(found, at, ticket);
        }

        /// <summary>
        /// Returns at once; the state then moves on in the background and each step is raised as a
        /// machine-state event: host, DNC, machine available (or host not available).
        /// </summary>
        public void ConnectRequest(string name)
        {
            JHConnection found = JHConnectionList.Find(name);
            Controller at = Controller.At(found.Host);
            if (at == null)
            {
                SetState(DNC_STATE.DNC_STATE_HOST_IS_NOT_AVAILABLE, DNC_EVT_STATE.DNC_EVT_STATE_HOST_NOT_AVAILABLE);
                return;
            }
            SetState(DNC_STATE.DNC_STATE_HOST_IS_AVAILABLE, DNC_EVT_STATE.DNC_EVT_STATE_HOST_AVAILABLE);
            int ticket;
            lock (sync) ticket = ++request;
            Task.Run(() =>
            {
                Thread.Sleep(Controller.StepMilliseconds);
                if (ticket != request) return;
                SetState(DNC_STATE.DNC_STATE_DNC_IS_AVAILABLE, DNC_EVT_STATE.DNC_EVT_STATE_DNC_AVAILABLE);
                Thread.Sleep(Controller.StepMilliseconds);
                Attach(found, at, ticket);
            });
        }

        void Attach(JHConnection found, Controller at, int ticket)
        {
            lock (sync)
            {
                if (ticket != request) return;
                connection = found;
                controller = at;
                at.Attach(this);
            }
            SetState(DNC_STATE.DNC_STATE_MACHINE_IS_AVAILABLE, DNC_EVT_STATE.DNC_EVT_STATE_MACHINE_AVAILABLE);
        }

        void SetState(DNC_STATE newState, DNC_EVT_STATE stateEvent)
        {
            state = newState;
            stateEvents.Raise(sink => sink.OnStateChanged(stateEvent));
        }

        public DNC_STATE GetState() => state;

        public object GetInterface(DNC_INTERFACE_OBJECT kind)
        {
            Controller at = controller;
            if (state != DNC_STATE.DNC_STATE_MACHINE_IS_AVAILABLE || at == null)
            {
                throw Error.Fail("The machine is not connected");
            }
            switch (kind)
            {
                case DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHAUTOMATIC: return new JHAutomatic(at, this);
                case DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHERROR: return new JHError(at);
                case DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHVERSION: return new JHVersion(at, connection.cncType);
                case DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHDATAACCESS: return new JHDataAccess(at);
            }
            throw Error.Fail("No interface " + kind);
        }

        /// <summary>Ends the connection and any pending request; the controller stops raising events to it.</summary>
        public void Disconnect()
        {
            lock (sync)
            {
                request++;
                controller?.Detach(this);
                controller = null;
                state = DNC_STATE.DNC_STATE_NOT_INITIALIZED;
            }
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) => ppCP = stateEvents.Find(riid);

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotSupportedException();
    }

    /// <summary>The in-process machine object: the same machine, loaded into the caller's process.</summary>
    public class JHMachineInProcess : JHMachine
    {
    }

    /// <summary>The connections stored by the DNC, shared by every machine object of the process.</summary>
    internal sealed class JHConnectionList : IJHConnectionList
    {
        /// <summary>
        /// In this stub the list lives only in memory and starts empty in each process, unlike the
        /// DNC, whose stored connections outlast the process.
        /// </summary>
        static readonly List<JHConnection> stored = new List<JHConnection>();

        internal static JHConnection Find(string name)
        {
            lock (stored)
            {
                return stored.Find(c => c.name == name) ?? throw Error.Fail("No connection named " + name);
            }
        }

        public int Count { get { lock (stored) return stored.Count; } }

        public IJHConnection this[int index] { get { lock (stored) return stored[index]; } }

        public IJHConnection NewConnection(DNC_CNC_TYPE cncType, DNC_PROTOCOL protocol) => new JHConnection(cncType, protocol);

        public void AddConnection(IJHConnection connection)
        {
            lock (stored)
            {
                if (stored.Exists(c => c.name == connection.name))
                {
                    throw Error.Fail("A connection named " + connection.name + " already exists");
                }
                stored.Add((JHConnection)connection);
            }
        }

        public void RemoveConnection(int index)
        {
            lock (stored) stored.RemoveAt(index);
        }
    }

    internal sealed class JHConnection : IJHConnection
    {
        readonly Dictionary<DNC_CONNECTION_PROPERTY, string> properties = new Dictionary<DNC_CONNECTION_PROPERTY, string>();

        internal JHConnection(DNC_CNC_TYPE cncType, DNC_PROTOCOL protocol)
        {
            this.cncType = cncType;
            this.protocol = protocol;
        }

        public string name { get; set; }
        public DNC_CNC_TYPE cncType { get; }
        public DNC_PROTOCOL protocol { get; }
        public IJHConnectionProperty this[DNC_CONNECTION_PROPERTY property] => new Property(this, property);
        internal string Host => this[DNC_CONNECTION_PROPERTY.DNC_CP_HOST].value;

        sealed class Property : IJHConnectionProperty
        {
            readonly JHConnection owner;
            readonly DNC_CONNECTION_PROPERTY kind;

            internal Property(JHConnection owner, DNC_CONNECTION_PROPERTY kind)
            {
                this.owner = owner;
                this.kind = kind;
            }

            public string value
            {
                get { lock (owner.properties) return owner.properties.TryGetValue(kind, out string v) ? v : null; }
                set { lock (owner.properties) owner.properties[kind] = value; }
            }
        }
    }

    /// <summary>One COM connection point: sinks advised by cookie, events raised to each of them.</summary>
    internal sealed class ConnectionPoint<T> : IConnectionPoint where T : class
    {
        readonly IConnectionPointContainer container;
        readonly Dictionary<int, T> sinks = new Dictionary<int, T>();
        int lastCookie;

        internal ConnectionPoint(IConnectionPointContainer container)
        {
            this.container = container;
        }

        internal IConnectionPoint Find(Guid riid)
        {
            if (riid != typeof(T).GUID)
            {
                throw new COMException("No connection point for " + riid, Error.NoConnection);
            }
            return this;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            T sink = pUnkSink as T ?? throw new COMException("The sink does not implement " + typeof(T).Name, Error.CannotConnect);
            lock (sinks)
            {
                pdwCookie = ++lastCookie;
                sinks.Add(pdwCookie, sink);
            }
        }

        public void Unadvise(int dwCookie)
        {
            lock (sinks)
            {
                if (!sinks.Remove(dwCookie))
                {
                    throw new COMException("No connection " + dwCookie, Error.NoConnection);
                }
            }
        }

        public void GetConnectionInterface(out Guid pIID) => pIID = typeof(T).GUID;

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => ppCPC = container;

        public void EnumConnections(out IEnumConnections ppEnum) => throw new NotSupportedException();

        /// <summary>As with COM events, a sink that fails does not stop the source or the other sinks.</summary>
        internal void Raise(Action<T> call)
        {
            T[] current;
            lock (sinks)
            {
                current = new T[sinks.Count];
                sinks.Values.CopyTo(current, 0);
            }
            foreach (T sink in current)
            {
                try
                {
                    call(sink);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    internal static class Error
    {
        internal const int Failed = unchecked((int)0x80004005);
        internal const int NoConnection = unchecked((int)0x80040200);
        internal const int CannotConnect = unchecked((int)0x80040202);

        internal static COMException Fail(string message) => new COMException(message, Failed);
    }
}
