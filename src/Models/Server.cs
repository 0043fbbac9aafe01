namespace NordaVia.Models
{
    /// <summary>
    /// One game server as the hub reports it, with the ping measured to its address.
    /// </summary>
    public class Server
    {
        public string Name { get; set; }
        public string Build { get; set; }
        public string Map { get; set; }
        public string GameMode { get; set; }
        public string RoundTime { get; set; }
        public int Online { get; set; }
        public string Address { get; set; }
        public long? Ping { get; set; }
    }
}
