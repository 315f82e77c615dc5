// Stand-in for the tournament game server (UNet, plain stand-in): authenticate, join the room, ping/pong, start, scores, end.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

namespace GameServer
{
    // Sockets are read on background threads; every message and timer is handled at the end of a player-loop frame.
    public static class TournamentServer
    {
        public class Reward { public int Amount; public string ItemID; }

        public static float StartDelay = 10f;    // game seconds from the first join to the start
        public static float Duration = 120f;     // game seconds a tournament lasts
        public static int StartingCurrency = 10000;
        public static Reward[] Rewards =
        {
            new Reward { Amount = 50000, ItemID = "coins" }, new Reward { Amount = 3, ItemID = "multi_boost" },
            new Reward { Amount = 3, ItemID = "bomb_boost" },
        };
        public static int Port { get; private set; }

        class Conn { public TcpClient Tcp; public string PlayerId; public bool Closed; }
        class Player { public string Id; public Conn Conn; public int Score; }

        static TcpListener s_listener;
        static readonly ConcurrentQueue<(Conn conn, short type, byte[] payload)> s_inbox = new ConcurrentQueue<(Conn, short, byte[])>();
        static readonly List<Player> s_room = new List<Player>();
        static readonly List<Conn> s_conns = new List<Conn>();
        static float s_clock, s_startAt = -1, s_endAt = -1;

        const short Authenticate = 200, OnAuthenticated = 201, Ping = 801, Pong = 802, JoinRoom = 1001, JoinedRoom = 1002,
            Leaderboard = 1005, Score = 1006, StartMsg = 1010, EndMsg = 1020, Force = 1030, AlreadyInRoom = 1040;

        public static void Start(int port)
        {
            Stop();
            var listener = s_listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            PlayerLoop.FrameEnded += Tick;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var conn = new Conn { Tcp = listener.AcceptTcpClient() };
                        conn.Tcp.NoDelay = true;
                        lock (s_conns) s_conns.Add(conn);
                        new Thread(() => Read(conn)) { IsBackground = true }.Start();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        public static void Stop()
        {
            PlayerLoop.FrameEnded -= Tick;
            s_listener?.Stop();
            s_listener = null;
            lock (s_conns) { s_conns.ForEach(c => c.Tcp.Close()); s_conns.Clear(); }
            s_room.Clear();
            s_inbox.Clear();
            s_clock = 0; s_startAt = s_endAt = -1;
        }

        static void Read(Conn conn)
        {
            try
            {
                var reader = new BinaryReader(conn.Tcp.GetStream());
                while (NetworkWriter.ReadFrame(reader) is { } f) s_inbox.Enqueue((conn, f.type, f.payload));
            }
            catch (Exception) { }
            s_inbox.Enqueue((conn, -1, null));
        }

        static void Tick()
        {
            s_clock += Time.deltaTime;
            while (s_inbox.TryDequeue(out var m)) Handle(m.conn, m.type, new NetworkReader(m.payload ?? new byte[0]));
            if (s_startAt >= 0 && s_clock >= s_startAt) StartTournament();
            if (s_endAt >= 0 && s_clock >= s_endAt) EndTournament();
        }

        static void Handle(Conn conn, short type, NetworkReader r)
        {
            if (type == -1) { conn.Closed = true; conn.Tcp.Close(); lock (s_conns) s_conns.Remove(conn); return; }
            switch (type)
            {
                case Authenticate:
                    conn.PlayerId = r.ReadString();
                    Send(conn, OnAuthenticated, w => w.Write("Authenticated " + conn.PlayerId));
                    break;
                case Ping:
                    var id = r.ReadString();
                    Send(conn, Pong, w => w.Write(id));
                    break;
                case JoinRoom:
                    string playerId = r.ReadString(), ticket = r.ReadString();
                    var player = s_room.Find(p => p.Id == playerId);
                    if (player != null && player.Conn != conn && !player.Conn.Closed) { Send(conn, AlreadyInRoom, w => { }); break; }
                    // The entry item (its instance id is the ticket) is spent on joining, as the server API would.
                    var entries = PlayFab.PlayFabBackEnd.Instance.Find(playerId).Inventory;
                    string fail = conn.PlayerId == null ? "Not authenticated." : !entries.Any(i => i.ItemInstanceId == ticket) ? "No tournament entry." : null;
                    if (fail == null)
                    {
                        entries.RemoveAll(i => i.ItemInstanceId == ticket);
                        if (player == null) s_room.Add(player = new Player { Id = playerId });
                        player.Conn = conn;
                        if (s_startAt < 0 && s_endAt < 0) s_startAt = s_clock + StartDelay;
                    }
                    Send(conn, JoinedRoom, w => { w.Write(fail == null); w.Write(fail); w.Write(playerId); w.WritePackedUInt32((uint)s_room.Count); });
                    if (fail == null && s_endAt >= 0) SendStart(player, s_endAt - s_clock);
                    break;
                case Score:
                    var scorerId = r.ReadString();
                    var scorer = s_room.Find(p => p.Id == scorerId);
                    if (scorer == null) break;
                    scorer.Score += (int)r.ReadPackedUInt32();
                    foreach (var p in s_room) Send(p.Conn, Leaderboard, w => WriteBoard(w, p));
                    break;
                case Force:
                    if (s_endAt >= 0) EndTournament();
                    else if (s_room.Count > 0) StartTournament();
                    break;
            }
        }

        static void StartTournament()
        {
            s_startAt = -1;
            s_endAt = s_clock + Duration;
            foreach (var p in s_room) SendStart(p, Duration);
        }

        static void SendStart(Player p, float seconds) => Send(p.Conn, StartMsg, w =>
        {
            w.Write(JsonConvert.SerializeObject(Rewards));
            w.Write(seconds.ToString(CultureInfo.InvariantCulture));
            w.Write(StartingCurrency.ToString(CultureInfo.InvariantCulture));
        });

        static void EndTournament()
        {
            s_endAt = -1;
            foreach (var p in s_room)
            {
                int place = Ranked().IndexOf(p);
                var reward = place < Rewards.Length ? Rewards[place] : new Reward { Amount = 0, ItemID = "coins" };
                Send(p.Conn, EndMsg, w =>
                {
                    w.Write(place.ToString(CultureInfo.InvariantCulture));
                    w.Write(reward.Amount.ToString(CultureInfo.InvariantCulture));
                    w.Write(reward.ItemID);
                    WriteBoard(w, p);
                });
            }
            s_room.Clear();
        }

        static List<Player> Ranked() => s_room.OrderByDescending(p => p.Score).ToList();

        // The 1005 payload: this player's entry, the top ten and the two places either side, each as JSON.
        // A player is named by the display name the back end holds, else by the id.
        static void WriteBoard(NetworkWriter w, Player me)
        {
            var ranked = Ranked();
            int mine = ranked.IndexOf(me);
            object Entry(int i) => new { PlayerId = ranked[i].Id, Position = i,
                PlayerName = PlayFab.PlayFabBackEnd.Instance.Find(ranked[i].Id).DisplayName ?? ranked[i].Id, ScoreValue = ranked[i].Score };
            w.Write(JsonConvert.SerializeObject(Entry(mine)));
            w.Write(JsonConvert.SerializeObject(Enumerable.Range(0, Math.Min(10, ranked.Count)).Select(Entry)));
            int from = Math.Max(0, mine - 2), to = Math.Min(ranked.Count, mine + 3);
            w.Write(JsonConvert.SerializeObject(Enumerable.Range(from, to - from).Select(Entry)));
        }

        class Raw : MessageBase { public Action<NetworkWriter> Write; public override void Serialize(NetworkWriter w) => Write(w); }

        static void Send(Conn conn, short type, Action<NetworkWriter> write)
        {
            if (conn.Closed) return;
            try { conn.Tcp.GetStream().Write(NetworkWriter.Frame(type, new Raw { Write = write })); }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) { conn.Closed = true; }
        }
    }
}
