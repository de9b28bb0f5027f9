/*
 * One bandwidth sample, in kbps and packets per second, stamped with UTC Unix seconds when
 * constructed; default(KbpsRecord) has a timestamp of 0.
 */
using System;

namespace FG.Common
{
    public struct KbpsRecord
    {
        public int kbps;
        public int pps;
        public long timestamp;

        public KbpsRecord(int kbps, int pps)
        {
            this.kbps = kbps;
            this.pps = pps;
            this.timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
