using System;
using System.Collections.Generic;

namespace BrineRix
{
    /// <summary>
    /// A Teams user of the web api's user search.
    /// </summary>
    public class TeamsUser
    {
        public string Id { get; set; } = "";
        public string DisplayName { get; set; } = "";
        public string UserPrincipalName { get; set; } = "";
    }

    /// <summary>
    /// A Teams meeting of the web api's meetings search; Id is what the join takes.
    /// </summary>
    public class TeamsMeeting
    {
        public string Id { get; set; } = "";
        public string Name { get; set; } = "";
        public DateTimeOffset Start { get; set; }
        public List<TeamsUser> Participants { get; set; } = new List<TeamsUser>();
    }
}
