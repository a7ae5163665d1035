/*
 * Describes one zone as a tree of studios, each with its caller lines, plus a separate list of
 * caller lines held directly on the zone. Lists and strings start empty, so a fresh object has no
 * nulls.
 */
using System.Collections.Generic;

namespace BrineRix
{
    public class BranelorZoneConfigurationInfo
    {
        public string ZoneName      { get; set; } = "";
        public int ZoneId           { get; set; }

        public List<BranelorStudioConfigurationInfo>  Studios                { get; set; } = new List<BranelorStudioConfigurationInfo>();
        public List<BranelorCallerLineInfo>           UnassignedCallerLines  { get; set; } = new List<BranelorCallerLineInfo>();
    }

    public class BranelorStudioConfigurationInfo
    {
        public int     Studio { get; set; }
        public string  Name   { get; set; } = "";

        public List<BranelorCallerLineInfo>  CallerLines { get; set; } = new List<BranelorCallerLineInfo>();
    }

    public class BranelorCallerLineInfo
    {
        public int     Line  { get; set; } = 0;
        public string  Label { get; set; } = "";

        /// <summary>
        /// Per-line channel and video flags, all false until set; being independent booleans,
        /// several can be true at once.
        /// </summary>
        public bool  Teams    { get; set; } = false;
        public bool  WebRtc   { get; set; } = false;
        public bool  WhatsApp { get; set; } = false;
        public bool  Video    { get; set; } = false;
    }
}
