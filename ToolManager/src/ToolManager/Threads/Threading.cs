/*
 * Declares an empty Threading class in the toolmanager.Threads namespace.
 */
using System.Net.Sockets;
using toolmanager;

namespace toolmanager.Threads
{
    class Threading
    {
    }
}
