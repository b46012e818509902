// Stands in for the OPC servers that OpcLabs QuickOPC (not served) talks to: an in-process
// simulated machine. One OPC UA server at opc.tcp://localhost:4840 (variables, a file system whose
// folders carry CreateDirectory/Delete/MoveOrCopy, file transfer and user-rights methods) and one
// OPC DA server "Simulated.OpcDa.1" on the local machine. Values move with the clock.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using OpcLabs.BaseLib.Diagnostics;
using OpcLabs.EasyOpc;
using OpcLabs.EasyOpc.UA;
using OpcLabs.EasyOpc.UA.OperationModel;

namespace OpcLabs.Simulation
{
    internal sealed class SimNode
    {
        public string Name;
        public SimNode Parent;
        public readonly List<SimNode> Children = new List<SimNode>();
        public string[] Methods = new string[0];
        public bool IsFolder; // a file-system folder
        public byte[] Data;   // a file's content; null for objects and folders

        public string NodeId => Parent == null ? SimulatedServer.RootNodeId : "ns=2;s=" + Path;

        public string Path => Parent == null ? "" : Parent.Path + "/" + Name;

        public SimNode Add(SimNode child)
        {
            child.Parent = this;
            Children.Add(child);
            return child;
        }

        public SimNode Child(string name) => Children.FirstOrDefault(c => c.Name == name);
    }

    internal static class SimulatedServer
    {
        public const string RootNodeId = "i=85"; // the Objects folder
        public const int UaPort = 4840;
        public const string DaServerClass = "Simulated.OpcDa.1";

        private static readonly string[] FolderMethods = { "CreateDirectory", "Delete", "MoveOrCopy" };
        private static readonly object Gate = new object();
        private static readonly Stopwatch Clock = Stopwatch.StartNew();
        private static readonly SimNode Root = new SimNode { Name = "Objects" };
        private static readonly Dictionary<string, List<string>> Rights = new Dictionary<string, List<string>>();
        private static readonly Dictionary<string, Func<object>> Variables;
        private static readonly Dictionary<string, Func<object>> Items;

        static SimulatedServer()
        {
            SimNode sinumerik = Root.Add(new SimNode { Name = "Sinumerik" });
            SimNode fileSystem = sinumerik.Add(Folder("FileSystem"));
            SimNode partPrograms = fileSystem.Add(Folder("Part Program"));
            partPrograms.Add(new SimNode { Name = "MAIN.MPF", Data = System.Text.Encoding.ASCII.GetBytes("G0 X0 Y0 Z50\nG1 X100 F500\nM30\n") });
            fileSystem.Add(Folder("Sub Program"));
            fileSystem.Add(Folder("Work Pieces"));
            SimNode methods = sinumerik.Add(new SimNode { Name = "Methods", Methods = new[] { "GiveUserAccess", "GetUserAccessRights" } });
            methods.Add(new SimNode { Name = "Filehandling", Methods = new[] { "CopyFileToServer", "CopyFileFromServer" } });

            double[] rParameters = { 0.0, 1.5, 2.5, 3.5, 4.5, 5.5, 6.5, 7.5 };
            Func<object> programName = () => "MAIN.MPF";
            Func<object> spindleSpeed = () => Math.Round(1000 + 200 * Math.Sin(Seconds), 1);
            Func<object> positions = () => new[] { Math.Round(100 * Math.Sin(Seconds), 3), Math.Round(100 * Math.Cos(Seconds), 3), 50.0 };
            Func<object> partCount = () => (int)(Seconds / 2);
            Variables = new Dictionary<string, Func<object>>
            {
                { "ns=2;s=/Channel/ProgramInfo/progName", programName },
                { "ns=2;s=/Channel/Spindle/actSpeed", spindleSpeed },
                { "ns=2;s=/Channel/GeometricAxis/actToolBasePos", positions },
                { "ns=2;s=/Channel/Parameter/R", () => rParameters.Clone() },
                { "ns=2;s=/Channel/State/actParts", partCount },
            };
            Items = new Dictionary<string, Func<object>>
            {
                { "Machine.ProgramName", programName },
                { "Machine.SpindleSpeed", spindleSpeed },
                { "Machine.Positions", positions },
                { "Machine.RParameters", () => rParameters.Clone() },
                { "Machine.PartCount", partCount },
            };
        }

        private static double Seconds => Clock.Elapsed.TotalSeconds;

        private static SimNode Folder(string name) => new SimNode { Name = name, IsFolder = true, Methods = FolderMethods };

        private static bool IsLocal(string host) =>
            host == "" || host == "." || string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
            || string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
            || (IPAddress.TryParse(host.Trim('[', ']'), out IPAddress address) && IPAddress.IsLoopback(address));

        private static UAException UaError(string status, string message) => new UAException(status, message);

        /// <summary>Opens the session: the endpoint must be this server and its certificate trusted.</summary>
        public static void ConnectUa(UAEndpointDescriptor endpoint)
        {
            string url = endpoint?.UrlString ?? "";
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || uri.Scheme != "opc.tcp")
                throw UaError("BadTcpEndpointUrlInvalid", "The endpoint URL \"" + url + "\" is not a valid opc.tcp URL.");
            if (!IsLocal(uri.Host) || (uri.Port != UaPort && uri.Port != -1))
                throw UaError("BadCommunicationError", "No OPC UA server answers at \"" + url + "\".");
            var policy = EasyUAClient.SharedParameters.EngineParameters.CertificateAcceptancePolicy;
            if (!policy.AcceptAnyCertificate
                && !policy.TrustedEndpointUrlStrings.Any(t => string.Equals(t.TrimEnd('/'), url.TrimEnd('/'), StringComparison.OrdinalIgnoreCase)))
                throw UaError("BadCertificateUntrusted", "The server certificate of \"" + url + "\" is not trusted.");
        }

        /// <summary>Opens the connection to the DA server: local machine, this server class.</summary>
        public static void ConnectDa(ServerDescriptor server)
        {
            // Only the local machine is served. QuickOPC can reach OPC DA servers on other
            // machines over DCOM, but here any other machine name fails with
            // RPC_S_SERVER_UNAVAILABLE.
            if (!IsLocal(server.MachineName ?? ""))
                throw new OperationException("RPC_S_SERVER_UNAVAILABLE", "The machine \"" + server.MachineName + "\" cannot be reached.");
            if (server.ServerClass != DaServerClass)
                throw new OperationException("CO_E_CLASSSTRING", "The OPC server \"" + server.ServerClass + "\" is not registered.");
        }

        private static SimNode Find(string nodeId)
        {
            if (nodeId == RootNodeId)
                return Root;
            if (nodeId == null || !nodeId.StartsWith("ns=2;s=/"))
                return null;
            SimNode node = Root;
            foreach (string name in nodeId.Substring("ns=2;s=/".Length).Split('/'))
            {
                node = node.Child(name);
                if (node == null)
                    return null;
            }
            return node;
        }

        private static SimNode FindExisting(string nodeId)
        {
            if (string.IsNullOrEmpty(nodeId))
                throw UaError("BadNodeIdInvalid", "The node id is empty.");
            return Find(nodeId) ?? throw UaError("BadNodeIdUnknown", "The node \"" + nodeId + "\" does not exist in the server address space.");
        }

        /// <summary>The node named by a path of display names from the Objects folder ('/' or '\').</summary>
        private static SimNode FindPath(string path)
        {
            SimNode node = Root;
            foreach (string name in path.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                node = node.Child(name);
                if (node == null)
                    return null;
            }
            return node;
        }

        public static object ReadUa(string nodeId, UAIndexRangeList indexRange)
        {
            lock (Gate)
            {
                object value;
                if (Variables.TryGetValue(nodeId ?? "", out Func<object> variable))
                    value = variable();
                else if (nodeId != null && nodeId.EndsWith(".Size") && Find(nodeId.Substring(0, nodeId.Length - 5))?.Data is byte[] data)
                    value = data.Length;
                else
                {
                    FindExisting(nodeId);
                    throw UaError("BadAttributeIdInvalid", "The node \"" + nodeId + "\" has no value attribute.");
                }
                return indexRange == null ? value : ApplyIndexRange(value, indexRange);
            }
        }

        private static object ApplyIndexRange(object value, UAIndexRangeList range)
        {
            if (range.Minimum < 0 || range.Maximum < range.Minimum)
                throw UaError("BadIndexRangeInvalid", "The index range " + range + " is not valid.");
            if (!(value is Array array) || range.Minimum >= array.Length)
                throw UaError("BadIndexRangeNoData", "No data exists within the index range " + range + ".");
            int length = Math.Min(range.Maximum, array.Length - 1) - range.Minimum + 1;
            Array result = Array.CreateInstance(array.GetType().GetElementType(), length);
            Array.Copy(array, range.Minimum, result, 0, length);
            return result;
        }

        public static object ReadDa(string itemId)
        {
            lock (Gate)
            {
                if (!Items.TryGetValue(itemId ?? "", out Func<object> item))
                    throw new OperationException("OPC_E_UNKNOWNITEMID", "The item \"" + itemId + "\" is not defined in the server address space.");
                return item();
            }
        }

        public static List<KeyValuePair<string, string>> Browse(string nodeId, bool methods)
        {
            lock (Gate)
            {
                SimNode node = FindExisting(nodeId);
                // Method ids are made up from the object's node id, '#' and the method name, and
                // Call accepts only that form. In OPC UA a method is a node of its own, and the
                // server assigns its node id.
                return methods
                    ? node.Methods.Select(m => new KeyValuePair<string, string>(node.NodeId + "#" + m, m)).ToList()
                    : node.Children.Select(c => new KeyValuePair<string, string>(c.NodeId, c.Name)).ToList();
            }
        }

        public static object[] Call(string objectNodeId, string methodNodeId, object[] inputs)
        {
            lock (Gate)
            {
                SimNode target = FindExisting(objectNodeId);
                string method = methodNodeId != null && methodNodeId.StartsWith(target.NodeId + "#") ? methodNodeId.Substring(target.NodeId.Length + 1) : null;
                if (method == null || !target.Methods.Contains(method))
                    throw UaError("BadMethodInvalid", "The method \"" + methodNodeId + "\" is not a method of \"" + objectNodeId + "\".");
                int expected = method == "MoveOrCopy" ? 4 : method == "CopyFileToServer" ? 3 : method == "GiveUserAccess" ? 2 : 1;
                if (inputs == null || inputs.Length != expected)
                    throw UaError(inputs == null || inputs.Length < expected ? "BadArgumentsMissing" : "BadTooManyArguments",
                        method + " takes " + expected + " input arguments.");
                switch (method)
                {
                    case "CreateDirectory":
                        AddChild(target, Folder((string)inputs[0]));
                        return new object[0];
                    case "Delete":
                        SimNode deleted = FindExisting(Convert.ToString(inputs[0]));
                        if (deleted.Parent != target)
                            throw UaError("BadNodeIdUnknown", "\"" + inputs[0] + "\" is not in the folder \"" + target.Name + "\".");
                        target.Children.Remove(deleted);
                        return new object[0];
                    case "MoveOrCopy":
                        return MoveOrCopy(FindExisting(Convert.ToString(inputs[0])), FindExisting(Convert.ToString(inputs[1])), (bool)inputs[2], (string)inputs[3]);
                    case "CopyFileToServer":
                        return CopyFileToServer((string)inputs[0], (byte[])inputs[1], (bool)inputs[2]);
                    case "CopyFileFromServer":
                        SimNode file = FindPath((string)inputs[0]);
                        if (file?.Data == null)
                            throw UaError("BadNotFound", "The file \"" + inputs[0] + "\" does not exist.");
                        return new object[] { file.Data.Clone() };
                    case "GiveUserAccess":
                        List<string> given = UserRights((string)inputs[0]);
                        foreach (string right in ((string)inputs[1]).Split(',').Select(r => r.Trim()).Where(r => r != ""))
                            if (!given.Contains(right))
                                given.Add(right);
                        return new object[] { string.Join(",", given) };
                    default: // GetUserAccessRights
                        return new object[] { string.Join(",", UserRights((string)inputs[0])) };
                }
            }
        }

        private static List<string> UserRights(string user)
        {
            if (string.IsNullOrEmpty(user))
                throw UaError("BadInvalidArgument", "The user name is empty.");
            if (!Rights.TryGetValue(user, out List<string> rights))
                Rights[user] = rights = new List<string>();
            return rights;
        }

        private static void AddChild(SimNode folder, SimNode child)
        {
            if (string.IsNullOrEmpty(child.Name) || child.Name.IndexOfAny(new[] { '/', '\\' }) >= 0)
                throw UaError("BadInvalidArgument", "\"" + child.Name + "\" is not a valid name.");
            if (folder.Child(child.Name) != null)
                throw UaError("BadBrowseNameDuplicated", "\"" + child.Name + "\" already exists in \"" + folder.Name + "\".");
            folder.Add(child);
        }

        private static object[] MoveOrCopy(SimNode node, SimNode targetFolder, bool createCopy, string newName)
        {
            if (!targetFolder.IsFolder || !(node.IsFolder || node.Data != null) || node.Parent == Root || !node.Parent.IsFolder)
                throw UaError("BadInvalidArgument", "Only files and folders of the file system can be moved or copied into a folder.");
            string name = string.IsNullOrEmpty(newName) ? node.Name : newName;
            if (createCopy)
            {
                AddChild(targetFolder, Copy(node, name));
                return new object[0];
            }
            for (SimNode up = targetFolder; up != null; up = up.Parent)
                if (up == node)
                    throw UaError("BadInvalidArgument", "A folder cannot be moved into itself.");
            if (targetFolder.Child(name) != null)
                throw UaError("BadBrowseNameDuplicated", "\"" + name + "\" already exists in \"" + targetFolder.Name + "\".");
            node.Parent.Children.Remove(node);
            node.Name = name;
            AddChild(targetFolder, node);
            return new object[0];
        }

        private static SimNode Copy(SimNode node, string name)
        {
            SimNode copy = new SimNode { Name = name, IsFolder = node.IsFolder, Methods = node.Methods, Data = (byte[])node.Data?.Clone() };
            foreach (SimNode child in node.Children)
                copy.Add(Copy(child, child.Name));
            return copy;
        }

        private static object[] CopyFileToServer(string path, byte[] data, bool overwrite)
        {
            string[] names = (path ?? "").Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            SimNode folder = names.Length > 1 ? FindPath(string.Join("/", names.Take(names.Length - 1))) : null;
            if (folder == null || !folder.IsFolder)
                throw UaError("BadNotFound", "The folder of \"" + path + "\" does not exist.");
            SimNode existing = folder.Child(names[names.Length - 1]);
            if (existing != null && (existing.Data == null || !overwrite))
                throw UaError("BadBrowseNameDuplicated", "\"" + path + "\" already exists.");
            if (existing != null)
                existing.Data = (byte[])data.Clone();
            else
                AddChild(folder, new SimNode { Name = names[names.Length - 1], Data = (byte[])data.Clone() });
            return new object[0];
        }
    }
}
