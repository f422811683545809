/*
 * Declares an empty abstract base class with no members, so derived types must supply all of its
 * behaviour.
 */
using System.Collections.Concurrent;
using UnityEngine;
using Nettention.Proud;
using TorsaLio.GameServer;
using TorsaLio.Network;
using System.Net.Sockets;

namespace TorsaLio.Network
{
    public abstract class LocalClient
    {
    }
}
