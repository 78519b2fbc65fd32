// Stand-in for UnityEngine.Ping: a real ICMP echo, always sent to Settings PING_HOST (default 127.0.0.1),
// never to the address the game names; asynchronous, polled through isDone. Frames run much faster than real time,
// so isDone gives a running echo up to ECHO_TIMEOUT_MS of real time to answer before reporting "not done yet".
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class Ping
    {
        private const int ECHO_TIMEOUT_MS = 2000;
        private readonly Task<int> echo;

        public Ping(string address)
        {
            string host = Settings.Get("PING_HOST", "127.0.0.1");
            echo = Task.Run(() =>
            {
                try
                {
                    using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                    {
                        System.Net.NetworkInformation.PingReply reply = ping.Send(host, ECHO_TIMEOUT_MS);
                        return reply.Status == System.Net.NetworkInformation.IPStatus.Success ? (int)reply.RoundtripTime : -1;
                    }
                }
                catch (System.Exception)
                {
                    return -1;
                }
            });
        }

        public bool isDone { get { return echo.Wait(ECHO_TIMEOUT_MS); } }

        /// <summary>Round-trip time in milliseconds; -1 while running or when the echo failed.</summary>
        public int time { get { return echo.IsCompleted ? echo.Result : -1; } }

        public void DestroyPing() { }
    }
}
