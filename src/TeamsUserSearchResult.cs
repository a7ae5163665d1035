/*
 * Result wrappers that pair an API error with either a list of Teams users or a meeting lookup.
 * The meeting lookup nests one user with a meeting list. All collections and nested objects start
 * non-null.
 */
using System.Collections.Generic;

namespace BrineRix
{
    public class TeamsUserSearchResult
    {
        public BranelorApiError Error { get; set; }
        public List<TeamsUser> Result { get; set; } = new List<TeamsUser>();
    }

    public class TeamsMeetingSearchResult
    {
        public BranelorApiError Error { get; set; }
        public TeamsMeetingInfo Result { get; set; } = new TeamsMeetingInfo();
    }

    public class TeamsMeetingInfo
    {
        public TeamsUser User { get; set; } = new TeamsUser();
        public List<TeamsMeeting> Meetings { get; set; } = new List<TeamsMeeting>();
    }
}
