/*
 * Speaks a length-prefixed binary protocol with the battle server over one TcpClient. The
 * constructor connects, sends JOIN with the battle key, tag and arena id, then starts a background
 * thread that reads frames and parses them with RichThrift into a concurrent queue. The main
 * thread sends casts, combos and LEAVE directly and drains the queue through TryReceive.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using TelsaFen.MeldaVel.Protocol.Battle;

namespace TelsaFen.MeldaVel.Client.Util.Sfs.Battle
{
    /// <summary>
    /// The connection to the battle server on Urls.BattlePort: each message is a BattleMessageEntity
    /// behind its length as four big-endian bytes. Received messages wait until the frame loop takes
    /// them with TryReceive.
    /// </summary>
    public class BattleConnection
    {
        private readonly TcpClient client;
        private readonly NetworkStream stream;
        /// <summary>
        /// Concurrent because the reading thread enqueues while the frame loop dequeues.
        /// </summary>
        private readonly ConcurrentQueue<BattleMessageEntity> received = new ConcurrentQueue<BattleMessageEntity>();

        public BattleConnection(string host, int port, string battleKey, string battleTag, string arenaId)
        {
            // Connects synchronously, so the caller blocks until the server accepts or the
            // constructor throws.
            client = new TcpClient(host, port);
            stream = client.GetStream();
            Send(new BattleMessageEntity { Type = BattleMessageType.JOIN, Key = battleKey, BattleTag = battleTag, ArenaId = arenaId });
            // A background thread, so one still blocked in Read does not keep the process alive at
            // exit.
            new Thread(Receive) { IsBackground = true }.Start();
        }

        public void Cast(int skillId)
        {
            Send(new BattleMessageEntity { Type = BattleMessageType.CAST, SkillId = skillId });
        }

        public void Combo(int cardsCount)
        {
            Send(new BattleMessageEntity { Type = BattleMessageType.COMBO, Count = cardsCount });
        }

        public void Close()
        {
            Send(new BattleMessageEntity { Type = BattleMessageType.LEAVE });
            client.Close();
        }

        public bool TryReceive(out BattleMessageEntity message)
        {
            return received.TryDequeue(out message);
        }

        private void Send(BattleMessageEntity message)
        {
            var bytes = RichThrift.asBytes(message);
            var length = bytes.Length;
            // Big-endian length, e.g. a 300-byte message is preceded by the bytes 0, 0, 1, 44.
            stream.Write(new[] { (byte)(length >> 24), (byte)(length >> 16), (byte)(length >> 8), (byte)length }, 0, 4);
            stream.Write(bytes, 0, length);
        }

        /// <summary>
        /// Ends when the server or Close ends the connection.
        /// </summary>
        private void Receive()
        {
            // An IOException or ObjectDisposedException, such as Close causes on a blocked read,
            // ends the thread quietly.
            try
            {
                var head = new byte[4];
                while (Read(head))
                {
                    // Rebuilds the big-endian length from the four head bytes, the reverse of the
                    // shifts in Send.
                    var body = new byte[head[0] << 24 | head[1] << 16 | head[2] << 8 | head[3]];
                    if (!Read(body))
                    {
                        return;
                    }
                    received.Enqueue(RichThrift.parseBytes<BattleMessageEntity>(body));
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private bool Read(byte[] buffer)
        {
            // Stream.Read may return fewer bytes than asked, so the loop continues until the
            // buffer is full. A return of 0 means the peer closed, and it is reported as false so
            // Receive stops.
            for (int done = 0, n; done < buffer.Length; done += n)
            {
                n = stream.Read(buffer, done, buffer.Length - done);
                if (n == 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
