using System.Collections.Concurrent;
using UnityEngine;
using ProudNetClient;
using Nettention.Proud;
using TorsaLio.GameServer;
using TorsaLio.Network;
using Nettention.Proud.ZipUtility;
using System.Net.Sockets;

namespace TorsaLio.Network
{
    public abstract class LocalClient
    {
    }
}
