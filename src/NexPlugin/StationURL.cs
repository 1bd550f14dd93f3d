/*
 * Holds a station URL's transport types and its flag values. Each flag value is a single bit, so
 * several can be combined with bitwise OR and tested separately.
 */
using AOT;
using System;
using UnityEngine;

namespace NexPlugin {
    public class StationURL {
        public enum URLType
        {
            unknown = 0,
            prudp = 1,
            prudps = 2,
            udp = 3
        };
        public enum Flags
        {
            BehindNAT = 0x01,
            Public = 0x02,
            DetectedByNatCheck = 0x04,
            DetectedByNgs = 0x08
        }

        public StationURL() { }
    };
}
