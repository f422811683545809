// Stand-in for the game's ProudNet room server (the game's servers are not rebuilt): entry, lobby, raid/arcade rooms and
// arena on one port of 127.0.0.1, over the frames of MessageFraming, answering with the game's own S2C proxies and reading
// requests with its C2S stubs. Entry points the client at the lobby (this same port), the lobby at the game server (same).
// RMIs a client sends to a P2P group or another client are relayed to the members (the sender too, as ProudNet loops back).
// The lobby's arena matching pairs two waiting heroes; one left waiting for the matching seconds gets NotifyMatchingTimeout.
// The end of a raid/arcade game (the chief's RequestEndRaid) and of an arena match (RequestEndArena) is answered once,
// to every member, from the room: its members and who won.
// Usage: RoomServer <port> [room size (4)] [matching seconds (30)]
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BMCommon;
using Nettention.Proud;

namespace RoomServer
{
    class Client
    {
        public HostID id;
        public NetworkStream stream;
        public HeroInfoDto hero;
        public Room room;
        public DateTime matching_since;
    }

    class Room
    {
        public HostID group;
        public long number;
        public int stage;
        public bool is_public;
        public bool is_arena;
        public bool started;
        public string uid;
        public DateTime expires;
        public List<Client> members = new List<Client>();
        public HashSet<long> accepted = new HashSet<long>();
        public HashSet<long> ready = new HashSet<long>();
        public HashSet<long> next_area = new HashSet<long>();
        public HashSet<long> loaded = new HashSet<long>();

        public HostID[] Ids() { return members.Select(m => m.id).ToArray(); }
    }

    public class Server : IRmiHost
    {
        const int kRoomSeconds = 600;
        const int kRaidSeconds = 900;
        static readonly string[] kEntryVersions =
        {
            new System.Guid("{0x453187b1,0x288a,0x4f5e,{0x91,0xef,0xd7,0xe0,0x80,0x5d,0x55,0xc}}").ToString(),
            new System.Guid("{0xb688d8a6,0xd833,0x45c1,{0x8b,0x53,0xc,0xe0,0x43,0x53,0x59,0xf5}}").ToString(),
            new System.Guid("{0x842ddfc7,0x8ef7,0x43df,{0xa3,0xc5,0x65,0xac,0xd,0x9a,0x2b,0x5d}}").ToString(),
        };
        static readonly RmiContext kReliable = RmiContext.SecureReliableSend;

        readonly object _gate = new object();
        readonly TcpListener _listener;
        readonly int _room_size;
        readonly int _matching_seconds;
        readonly Dictionary<HostID, Client> _clients = new Dictionary<HostID, Client>();
        readonly Dictionary<HostID, Room> _rooms = new Dictionary<HostID, Room>();
        readonly List<Client> _matching = new List<Client>();
        readonly List<RmiStub> _stubs = new List<RmiStub>();
        readonly EntryS2C.Proxy _entry = new EntryS2C.Proxy();
        readonly LobbyS2C.Proxy _lobby = new LobbyS2C.Proxy();
        readonly RoomS2C.Proxy _room = new RoomS2C.Proxy();
        readonly RaidS2C.Proxy _raid = new RaidS2C.Proxy();
        readonly ArenaS2C.Proxy _arena = new ArenaS2C.Proxy();
        int _next_host = 100;
        int _next_group = 10000;
        long _next_room_number = 1001;

        public int port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public Server(int listen_port, int room_size, int matching_seconds)
        {
            _room_size = room_size;
            _matching_seconds = matching_seconds;
            _listener = new TcpListener(IPAddress.Loopback, listen_port);
            foreach (RmiProxy proxy in new RmiProxy[] { _entry, _lobby, _room, _raid, _arena })
                proxy.core = this;

            LobbyC2S.Stub lobby = new LobbyC2S.Stub();
            lobby.RequestConfirm = (remote, ctx, key, hero) => Reply(remote, c => { c.hero = hero; _lobby.NotifyConfirm(remote, kReliable, SocketErrorCode.Success); });
            lobby.RequestConfirm_Steam = (remote, ctx, unique_id, stages, token) => Reply(remote, c => _lobby.NotifyConfirm_Steam(remote, kReliable, SocketErrorCode.Success));
            lobby.RequestRaidInfo = (remote, ctx, hero_id, menu, stage) => Reply(remote, c => _lobby.NotifyRaidInfo(remote, kReliable, SocketErrorCode.Success, "127.0.0.1", (ushort)port, stage));
            lobby.RequestRaidInfo_Steam = (remote, ctx) => Reply(remote, c => _lobby.NotifyRaidInfo_Steam(remote, kReliable, SocketErrorCode.Success, "127.0.0.1", (ushort)port));
            lobby.RequestEnterPrivateRoom = (remote, ctx, hero_id, number) => Reply(remote, c =>
            {
                Room room = _rooms.Values.FirstOrDefault(r => r.number == number);
                _lobby.NotifyEnterPrivateRoom(remote, kReliable, room == null ? SocketErrorCode.ERROR_INVALID_ROOM_NUMBER : SocketErrorCode.Success,
                    "127.0.0.1", (ushort)port, room == null ? HostID.HostID_None : room.group, room == null ? 0 : room.stage);
            });
            lobby.RequestRaidInfoAbountRoomNumber_Steam = (remote, ctx, number) => Reply(remote, c =>
            {
                Room room = _rooms.Values.FirstOrDefault(r => r.number == number);
                _lobby.NotifyRaidInfoAbountRoomNumber_Steam(remote, kReliable, room == null ? SocketErrorCode.ERROR_INVALID_ROOM_NUMBER : SocketErrorCode.Success,
                    "127.0.0.1", (ushort)port, room == null ? HostID.HostID_None : room.group);
            });
            lobby.RequestRoomList_Steam = (remote, ctx) => Reply(remote, c =>
            {
                List<RoomDto> list = _rooms.Values.Where(r => !r.is_arena && !r.started && r.members.Count > 0).Select(r => new RoomDto
                {
                    _room_number = r.number, _stage_data_id = r.stage, _p2p_group_id = r.group, _super_peer_nickname = r.members[0].hero._nickname,
                }).ToList();
                _lobby.NotifyRoomList_Steam(remote, kReliable, list);
            });
            lobby.RequestMatchingStart = (remote, ctx, hero_id, arena_type) => Reply(remote, c => MatchArena(c));
            lobby.RequestMatchingStop = (remote, ctx, hero_id, arena_type) => Reply(remote, c =>
            {
                _matching.Remove(c);
                _lobby.NotifyMatchingStop(remote, kReliable, SocketErrorCode.Success);
            });

            RoomC2S.Stub room = new RoomC2S.Stub();
            room.RequestJoinP2P = (remote, ctx, menu, hero, stage) => Reply(remote, c =>
                Join(c, hero, menu == RaidLobbyMenu.CreateRoom ? NewRoom(stage, false) : QuickRoom(new List<int> { stage })));
            room.RequestJoinPrivateRoom = (remote, ctx, hero, group) => Reply(remote, c => Join(c, hero, FindRoom(group)));
            room.RequestQuickStart_Steam = (remote, ctx, hero, stages) => Reply(remote, c => Join(c, hero, QuickRoom(stages)));
            room.RequestCreateRoom_Steam = (remote, ctx, hero, stage) => Reply(remote, c => Join(c, hero, NewRoom(stage, false)));
            room.RequestEnterRoom_Steam = (remote, ctx, hero, group) => Reply(remote, c => Join(c, hero, FindRoom(group)));
            room.RequestSetRoomToggle = (remote, ctx, group, hero_id) => Reply(remote, c =>
            {
                if (c.room == null || c.room.members[0] != c)
                {
                    _room.NotifySetRoomToggle(remote, kReliable, SocketErrorCode.ERROR_HAVE_NO_AUTHORITY);
                    return;
                }
                c.room.is_public = !c.room.is_public;
                _room.NotifySetRoomToggle(c.room.Ids(), kReliable, SocketErrorCode.Success);
                _raid.NotifyRoomInfoDto(c.room.Ids(), kReliable, Info(c.room));
            });

            RaidC2S.Stub raid = new RaidC2S.Stub();
            raid.RequestStartRaid = (remote, ctx, group, hero_id) => Reply(remote, c =>
            {
                if (c.room == null || c.room.members[0] != c || c.room.started)
                {
                    _raid.NotifyStartRaid(remote, kReliable, c.room == null ? SocketErrorCode.ERROR_INVALID_P2P_GROUP_ID : SocketErrorCode.ERROR_HAVE_NO_AUTHORITY);
                    return;
                }
                c.room.accepted.Clear();
                _raid.NotifyStartRaid(c.room.Ids(), kReliable, SocketErrorCode.Success);
                Accept(c);
            });
            raid.RequestAccept = (remote, ctx, group, hero_id) => Reply(remote, Accept);
            raid.RequestDecline = (remote, ctx, group, hero_id) => Reply(remote, c =>
            {
                if (c.room == null)
                    return;
                c.room.accepted.Clear();
                _raid.NotifyDecline(c.room.Ids(), kReliable, SocketErrorCode.Success, c.hero._hero_id);
            });
            raid.SendReadyGame = (remote, ctx, group, hero_id) => Reply(remote, c =>
            {
                if (Gather(c, c.room == null ? null : c.room.ready, ids => _raid.NotifyReadyCount(ids, kReliable, c.room.ready.Count)))
                    _raid.NotifySendReadyGame(c.room.Ids(), kReliable, SocketErrorCode.Success);
            });
            raid.SendNextArea = (remote, ctx, group, hero_id) => Reply(remote, c =>
            {
                if (Gather(c, c.room == null ? null : c.room.next_area, null))
                    _raid.NotifySendNextArea(c.room.Ids(), kReliable, SocketErrorCode.Success);
            });
            raid.CompleteDataLoading = (remote, ctx, group, hero_id) => Reply(remote, c =>
            {
                if (!Gather(c, c.room == null ? null : c.room.loaded, null))
                    return;
                _raid.NotifyCompleteDataLoading(c.room.Ids(), kReliable, SocketErrorCode.Success);
                _raid.NotifyStartCount(c.room.Ids(), kReliable, 3);
                _raid.PlayRaid(c.room.Ids(), kReliable, kRaidSeconds);
            });
            raid.RequestEndRaid = (remote, ctx, group, is_clear, clear_time, uid, mvp, players) => Reply(remote, c =>
            {
                if (c.room == null || !c.room.started || c.room.members[0] != c)
                    return;
                c.room.started = false;
                // every member's record (as its client sent it, or an empty one) and reward list (the game server gives the rewards)
                List<PlayerInfoDto> records = c.room.members.Select(m => players.FirstOrDefault(p => p._hero_id == m.hero._hero_id)
                    ?? new PlayerInfoDto { _hero_id = m.hero._hero_id, _unique_id = m.hero._unique_id }).ToList();
                string reward_map = "{" + string.Join(",", records.Select(p => "\"" + p._hero_id + "\":[]")) + "}";
                _raid.NotifyEndRaid(c.room.Ids(), kReliable, SocketErrorCode.Success, reward_map, records, is_clear);
            });
            raid.PingCheck = (remote, ctx, group, super_hero_id) => true;

            ArenaC2S.Stub arena = new ArenaC2S.Stub();
            arena.RequestJoinP2P = (remote, ctx, group, hero, weekly) => Reply(remote, c => JoinArena(c, hero, FindRoom(group), false));
            arena.RequestFriendlyMatchJoinP2P = (remote, ctx, group, hero, weekly) => Reply(remote, c => JoinArena(c, hero, FindRoom(group), true));
            arena.RequestCreateFriendlyMatch = (remote, ctx, hero, weekly, guild_id) => Reply(remote, c =>
            {
                Room made = NewRoom(0, false);
                made.is_arena = true;
                c.hero = hero;
                c.room = made;
                made.members.Add(c);
                _arena.NotifyCreateFriendlyMatch(remote, kReliable, SocketErrorCode.Success, ArenaInfo(made));
            });
            arena.RequestCancelFriendlyMatch = (remote, ctx, group) => Reply(remote, c =>
            {
                Leave(c);
                _arena.NotifyCancelFriendlyMatch(remote, kReliable, SocketErrorCode.Success);
            });
            arena.CompleteDataLoading = (remote, ctx, group, hero_id) => Reply(remote, c =>
            {
                if (!Gather(c, c.room == null ? null : c.room.loaded, null))
                    return;
                _arena.NotifyCompleteDataLoading(c.room.Ids(), kReliable, SocketErrorCode.Success);
                _arena.NotifyStartCount(c.room.Ids(), kReliable, 0);
                _arena.NotifyStartArena(c.room.Ids(), kReliable, SocketErrorCode.Success);
            });
            arena.RequestPingCheck = (remote, ctx, group, hero_id) => Reply(remote, c =>
            {
                if (c.room != null)
                    _arena.NotifyClientPing(c.room.Ids(), kReliable, hero_id, 0);
            });
            arena.RequestEndArena = (remote, ctx, group, uid, is_draw, win, lose, type) => Reply(remote, c =>
            {
                if (c.room == null || !c.room.started)
                    return;
                if (!is_draw && (win == lose || c.room.members.Count(m => m.hero._hero_id == win || m.hero._hero_id == lose) != 2))
                {
                    _arena.NotifyEndArena(remote, kReliable, SocketErrorCode.ERROR_INVALID_HERO_ID, is_draw, win, lose, "");
                    return;
                }
                c.room.started = false;
                foreach (Client member in c.room.members)
                    _arena.NotifyEndArena(member.id, kReliable, SocketErrorCode.Success, is_draw, win, lose,
                        "{\"is_clear\":" + (!is_draw && member.hero._hero_id == win ? "true" : "false") + "}");
            });
            arena.RequestLeaveArena = (remote, ctx, group, hero_id) => Reply(remote, Leave);

            _stubs.AddRange(new RmiStub[] { lobby, room, raid, arena });
            foreach (RmiStub stub in _stubs)
                stub.core = this;
        }

        public void Start()
        {
            _listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient tcp = _listener.AcceptTcpClient();
                        new Thread(() => Serve(tcp)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException)
                {
                    // the listener was stopped
                }
            }) { IsBackground = true }.Start();
            new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep(100);
                    lock (_gate)
                        foreach (Client c in _matching.Where(c => (DateTime.UtcNow - c.matching_since).TotalSeconds >= _matching_seconds).ToList())
                        {
                            _matching.Remove(c);
                            _lobby.NotifyMatchingTimeout(c.id, kReliable);
                        }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        void Serve(TcpClient tcp)
        {
            Client client = new Client { stream = tcp.GetStream() };
            try
            {
                Frame hello = MessageFraming.Read(client.stream);
                if (hello == null || hello.kind != FrameKind.Connect)
                    return;
                hello.message.Read(out string version);
                lock (_gate)
                {
                    client.id = (HostID)_next_host++;
                    _clients[client.id] = client;
                    Message ok = new Message();
                    ok.Write((int)ErrorType.Ok);
                    MessageFraming.Write(client.stream, new Frame(FrameKind.JoinReply, HostID.HostID_Server, new[] { client.id }, ok));
                    if (kEntryVersions.Contains(version))
                        _entry.NotifyLobbyInfo(client.id, kReliable, SocketErrorCode.Success, "127.0.0.1", (ushort)port);
                }
                for (Frame frame = MessageFraming.Read(client.stream); frame != null; frame = MessageFraming.Read(client.stream))
                {
                    lock (_gate)
                        OnFrame(client, frame);
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is System.IO.InvalidDataException || e is ObjectDisposedException)
            {
                // the client went away
            }
            finally
            {
                lock (_gate)
                {
                    _clients.Remove(client.id);
                    _matching.Remove(client);
                    Leave(client);
                }
                tcp.Close();
            }
        }

        void OnFrame(Client client, Frame frame)
        {
            if (frame.kind == FrameKind.Ping)
            {
                Write(client, new Frame(FrameKind.Pong, HostID.HostID_Server, new[] { client.id }, frame.message));
                return;
            }
            if (frame.kind != FrameKind.Rmi)
                return;
            foreach (HostID to in frame.to)
            {
                if (to == HostID.HostID_Server)
                {
                    ReceivedMessage received = new ReceivedMessage(client.id, frame.message);
                    if (!_stubs.Any(stub => stub.ProcessReceivedMessage(received, null)))
                        Console.WriteLine("[RoomServer] no stub for the RMI from host " + (int)client.id);
                }
                else if (_rooms.TryGetValue(to, out Room room))
                {
                    if (room.members.Contains(client))
                        foreach (Client member in room.members)
                            Write(member, new Frame(FrameKind.Rmi, client.id, new[] { member.id }, frame.message));
                }
                else if (_clients.TryGetValue(to, out Client peer) && peer.room != null && peer.room == client.room)
                {
                    Write(peer, new Frame(FrameKind.Rmi, client.id, new[] { peer.id }, frame.message));
                }
            }
        }

        // Runs a request of a known client; a stub's handler answers true for "handled".
        bool Reply(HostID remote, Action<Client> work)
        {
            if (_clients.TryGetValue(remote, out Client client))
                work(client);
            return true;
        }

        Room NewRoom(int stage, bool is_public)
        {
            Room room = new Room
            {
                group = (HostID)_next_group++, number = _next_room_number++, stage = stage, is_public = is_public,
                uid = System.Guid.NewGuid().ToString("N"), expires = DateTime.UtcNow.AddSeconds(kRoomSeconds),
            };
            _rooms[room.group] = room;
            return room;
        }

        Room FindRoom(HostID group)
        {
            _rooms.TryGetValue(group, out Room room);
            return room;
        }

        Room QuickRoom(List<int> stages)
        {
            Room room = _rooms.Values.FirstOrDefault(r => r.is_public && !r.is_arena && !r.started && r.members.Count < _room_size && stages.Contains(r.stage));
            return room ?? NewRoom(stages.Count > 0 ? stages[0] : 0, true);
        }

        RoomInfoDto Info(Room room)
        {
            Client chief = room.members.Count > 0 ? room.members[0] : null;
            return new RoomInfoDto
            {
                _super_peer_host_id = chief == null ? HostID.HostID_None : chief.id,
                _super_peer_hero_id = chief == null ? 0 : chief.hero._hero_id,
                _super_peer_unique_id = chief == null ? 0 : chief.hero._unique_id,
                _p2p_group_id = room.group, _stage_data_id = room.stage, _raid_stage_uid = room.uid, _is_public = room.is_public,
                _room_number = room.number, _remaining_expired_time = Math.Max(0, (int)(room.expires - DateTime.UtcNow).TotalSeconds),
                _raid_timeout_expired_time = kRaidSeconds,
            };
        }

        ArenaInfoDto ArenaInfo(Room room)
        {
            return new ArenaInfoDto(room.members.Count > 0 ? room.members[0].id : HostID.HostID_None, room.uid, room.group);
        }

        SocketErrorCode CanJoin(Client client, Room room)
        {
            if (room == null)
                return SocketErrorCode.ERROR_INVALID_P2P_GROUP_ID;
            if (room.members.Contains(client))
                return SocketErrorCode.ERROR_ALREADY_PROCESSED;
            if (room.started)
                return SocketErrorCode.ERROR_INVALID_ROOM_STATE;
            if (room.members.Count >= (room.is_arena ? 2 : _room_size))
                return SocketErrorCode.ERROR_EXCEED_JOIN_COUNT;
            return SocketErrorCode.Success;
        }

        // Puts the client in the room's P2P group: ProudNet's member-join frames both ways, then NotifyJoinP2P
        // of every member to the newcomer and of the newcomer to every member.
        void Join(Client client, HeroInfoDto hero, Room room)
        {
            SocketErrorCode error = CanJoin(client, room);
            if (error != SocketErrorCode.Success && error != SocketErrorCode.ERROR_ALREADY_PROCESSED)
            {
                _room.NotifyJoinP2P(client.id, kReliable, error, hero, new RoomInfoDto());
                return;
            }
            AddMember(client, hero, room);
            RoomInfoDto info = Info(room);
            foreach (Client member in room.members)
                if (member != client)
                    _room.NotifyJoinP2P(client.id, kReliable, SocketErrorCode.Success, member.hero, info);
            _room.NotifyJoinP2P(room.Ids(), kReliable, SocketErrorCode.Success, hero, info);
        }

        void JoinArena(Client client, HeroInfoDto hero, Room room, bool friendly)
        {
            SocketErrorCode error = CanJoin(client, room);
            if (error != SocketErrorCode.Success && error != SocketErrorCode.ERROR_ALREADY_PROCESSED)
            {
                if (friendly)
                    _arena.NotifyFriendlyMatchJoinP2P(client.id, kReliable, error, hero, new ArenaInfoDto());
                else
                    _arena.NotifyJoinP2P(client.id, kReliable, error, hero, new ArenaInfoDto());
                return;
            }
            AddMember(client, hero, room);
            ArenaInfoDto info = ArenaInfo(room);
            foreach (Client member in room.members)
            {
                if (friendly)
                    _arena.NotifyFriendlyMatchJoinP2P(room.Ids(), kReliable, SocketErrorCode.Success, member.hero, info);
                else
                    _arena.NotifyJoinP2P(room.Ids(), kReliable, SocketErrorCode.Success, member.hero, info);
            }
            if (room.members.Count < 2 || room.started)
                return;
            room.started = true;
            if (friendly)
                _arena.NotifyStartArena1vs1Stage(room.Ids(), kReliable, SocketErrorCode.Success);
            else
                _arena.NotifyStartArena(room.Ids(), kReliable, SocketErrorCode.Success);
        }

        void AddMember(Client client, HeroInfoDto hero, Room room)
        {
            hero._host_id = client.id;
            client.hero = hero;
            if (room.members.Contains(client))
                return;
            Leave(client);
            client.room = room;
            room.members.Add(client);
            foreach (Client member in room.members)
            {
                Write(client, MemberJoin(member.id, room));
                if (member != client)
                    Write(member, MemberJoin(client.id, room));
            }
        }

        Frame MemberJoin(HostID member, Room room)
        {
            Message msg = new Message();
            msg.Write(room.members.Count);
            return new Frame(FrameKind.P2PMemberJoin, HostID.HostID_Server, new[] { member, room.group }, msg);
        }

        // Lobby matching: two waiting heroes get one arena group and NotifyArenaInfo with the left and right hero.
        void MatchArena(Client client)
        {
            if (!_matching.Contains(client))
            {
                _matching.Add(client);
                client.matching_since = DateTime.UtcNow;
            }
            _lobby.NotifyMatchingStart(client.id, kReliable, SocketErrorCode.Success);
            if (_matching.Count < 2)
                return;
            Client left = _matching[0], right = _matching[1];
            _matching.RemoveRange(0, 2);
            Room room = NewRoom(0, false);
            room.is_arena = true;
            foreach (Client c in new[] { left, right })
                _lobby.NotifyArenaInfo(c.id, kReliable, SocketErrorCode.Success, "127.0.0.1", (ushort)port, room.group, left.hero, right.hero);
        }

        void Accept(Client client)
        {
            Room room = client.room;
            if (room == null || room.started)
                return;
            room.accepted.Add(client.hero._hero_id);
            _raid.NotifyAccept(room.Ids(), kReliable, SocketErrorCode.Success, client.hero._hero_id);
            _raid.NotifyReadyCount(room.Ids(), kReliable, room.accepted.Count);
            if (room.accepted.Count < room.members.Count)
                return;
            room.started = true;
            _raid.NotifyStartRaidStage(room.Ids(), kReliable, SocketErrorCode.Success);
        }

        // Adds the client's hero to a set of the room; true (and the set cleared) once every member is in it.
        bool Gather(Client client, HashSet<long> set, Action<HostID[]> on_add)
        {
            if (set == null)
                return false;
            set.Add(client.hero._hero_id);
            on_add?.Invoke(client.room.Ids());
            if (set.Count < client.room.members.Count)
                return false;
            set.Clear();
            return true;
        }

        void Leave(Client client)
        {
            Room room = client.room;
            if (room == null)
                return;
            client.room = null;
            room.members.Remove(client);
            room.accepted.Remove(client.hero._hero_id);
            if (room.members.Count == 0)
            {
                _rooms.Remove(room.group);
                return;
            }
            if (room.is_arena)
            {
                _arena.NotifyLeaveHeroId(room.Ids(), kReliable, client.hero._hero_id);
                return;
            }
            Client chief = room.members[0];
            _room.NotifyLeaveRoom(room.Ids(), kReliable, client.hero._hero_id, chief.id, chief.hero._hero_id);
        }

        void Write(Client client, Frame frame)
        {
            try
            {
                MessageFraming.Write(client.stream, frame);
            }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException)
            {
                // its reading thread ends the client
            }
        }

        public bool Send(HostID[] remotes, RmiContext rmiContext, Message msg)
        {
            foreach (HostID remote in remotes)
                if (_clients.TryGetValue(remote, out Client client))
                    Write(client, new Frame(FrameKind.Rmi, HostID.HostID_Server, new[] { remote }, msg));
            return true;
        }

        public bool IsSimplePacketMode()
        {
            return false;
        }

        public void PostCheckReadMessage(Message msg, string rmiName)
        {
        }

        public void ShowNotImplementedRmiWarning(string rmiName)
        {
            Console.WriteLine("[RoomServer] RMI not handled: " + rmiName);
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            int room_size = args.Length > 1 ? int.Parse(args[1]) : 4;
            int matching_seconds = args.Length > 2 ? int.Parse(args[2]) : 30;
            Server server = new Server(port, room_size, matching_seconds);
            server.Start();
            Console.WriteLine("RoomServer listening on 127.0.0.1:" + server.port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
