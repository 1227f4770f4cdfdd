/*
 * Serializable host and port pair; the parameterless constructor keeps the field defaults of
 * loopback and port 7101.
 */
using System;

namespace GameStates
{
    [Serializable]
    public class ConnectData
    {
        public string ip = "127.0.0.1";
        public int port = 7101;

        public ConnectData()
        { }

        public ConnectData(string ip, int port)
        {
            this.ip = ip;
            this.port = port;
        }
    }
}
