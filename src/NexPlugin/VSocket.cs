/*
 * Constants and result codes for a socket: a 1250-byte data maximum, a 12-byte margin, a default
 * of 128 received packets, and a 120-second NAT traversal timeout.
 */
using AOT;
using UnityEngine;

namespace NexPlugin {
    public class VSocket {
        public const uint MAX_DATA_SIZE = 1250;
        public const uint MARGIN_SIZE = 12;
        public const uint DEFAULT_MAX_RECV_PACKTES = 128;
        public const uint TOTAL_NAT_TRAVERSAL_TIMEOUT_MS = 120000;

        public enum Result
        {
            Success,
            Error,
            WouldBlock,
            PacketBufferFull
        };
    }
}
