namespace BrineRix.Branelor
{
    #pragma warning disable 108 // Suppress "property hides inherited member" warnings
    #pragma warning disable 1591 // Missing XML comment for publicly visible type or member

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.3.0))")]
    public interface IBranelorClient
    {
        /// <param name="scheme">ms-teams</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse> AzureADAccountSignInAsync(string scheme);

        /// <param name="scheme">ms-teams</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse> AzureADAccountSignInAsync(string scheme, System.Threading.CancellationToken cancellationToken);

        /// <param name="scheme">ms-teams</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse> AzureADAccountSignOutAsync(string scheme);

        /// <param name="scheme">ms-teams</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse> AzureADAccountSignOutAsync(string scheme, System.Threading.CancellationToken cancellationToken);

        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiInfoAsync(System.Nullable<int> encVersion);

        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiInfoAsync(System.Nullable<int> encVersion, System.Threading.CancellationToken cancellationToken);

        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <param name="deviceName">Device name</param>
        /// <param name="studio">-1 (all Studios)&lt;br&gt;
        /// 0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiStudioinfoAsync(System.Nullable<int> encVersion, string deviceName, System.Nullable<int> studio);

        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <param name="deviceName">Device name</param>
        /// <param name="studio">-1 (all Studios)&lt;br&gt;
        /// 0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiStudioinfoAsync(System.Nullable<int> encVersion, string deviceName, System.Nullable<int> studio, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceName">Device name</param>
        /// <param name="accountIndex">redundant (not used)</param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiCallaudioinfoAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> encVersion);

        /// <param name="deviceName">Device name</param>
        /// <param name="accountIndex">redundant (not used)</param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiCallaudioinfoAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> encVersion, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceName">Device name</param>
        /// <param name="accountIndex">Account index</param>
        /// <param name="studio">Studio (0, 1)</param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiSetndioutputAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion);

        /// <param name="deviceName">Device name</param>
        /// <param name="accountIndex">Account index</param>
        /// <param name="studio">Studio (0, 1)</param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiSetndioutputAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, System.Threading.CancellationToken cancellationToken);

        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <param name="body">HybridDatabaseConnectionInfoModel</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiSetdatabaseconnectionAsync(System.Nullable<int> encVersion, HybridDatabaseConnectionInfoModel body);

        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <param name="body">HybridDatabaseConnectionInfoModel</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiSetdatabaseconnectionAsync(System.Nullable<int> encVersion, HybridDatabaseConnectionInfoModel body, System.Threading.CancellationToken cancellationToken);

        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <param name="body">HybridZoneConfigurationInfoModel</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiSetzoneconfigurationAsync(System.Nullable<int> encVersion, HybridZoneConfigurationInfoModel body);

        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <param name="body">HybridZoneConfigurationInfoModel</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiSetzoneconfigurationAsync(System.Nullable<int> encVersion, HybridZoneConfigurationInfoModel body, System.Threading.CancellationToken cancellationToken);

        /// <param name="id">Outside caller ID</param>
        /// <returns>OK</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<System.Net.Http.HttpResponseMessage>> TeamsCallingAsync(string id);

        /// <param name="id">Outside caller ID</param>
        /// <returns>OK</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<System.Net.Http.HttpResponseMessage>> TeamsCallingAsync(string id, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceName">Device name</param>
        /// <param name="accountIndex">redundant (not used)</param>
        /// <param name="studio">(-1 - all studios, 0 - studio 0,  1 - studio 1, ...,  99 - studio 99) </param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <param name="searchMode">1 - search by UPN only &lt;br&gt;
        /// 2 - search by Display name only &lt;br&gt;
        /// 3 - search by UPN or Display name</param>
        /// <param name="searchString">String for search</param>
        /// <param name="externOrg">Domain</param>
        /// <param name="maxRecords">Number of returned records</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiTeamsUsersearchAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, System.Nullable<int> searchMode, string searchString, string externOrg, System.Nullable<int> maxRecords);

        /// <param name="deviceName">Device name</param>
        /// <param name="accountIndex">redundant (not used)</param>
        /// <param name="studio">(-1 - all studios, 0 - studio 0,  1 - studio 1, ...,  99 - studio 99) </param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <param name="searchMode">1 - search by UPN only &lt;br&gt;
        /// 2 - search by Display name only &lt;br&gt;
        /// 3 - search by UPN or Display name</param>
        /// <param name="searchString">String for search</param>
        /// <param name="externOrg">Domain</param>
        /// <param name="maxRecords">Number of returned records</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiTeamsUsersearchAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, System.Nullable<int> searchMode, string searchString, string externOrg, System.Nullable<int> maxRecords, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Search Whatsapp users by phone number
        /// </summary>
        /// <param name="deviceName">Device name</param>
        /// <param name="studio">(-1 - all studios, 0 - studio 0,  1 - studio 1, ...,  99 - studio 99) </param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <param name="phoneNumber">Phone number</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiWhatsappUsersearchAsync(string deviceName, System.Nullable<int> studio, System.Nullable<int> encVersion, string phoneNumber);

        /// <summary>
        /// Search Whatsapp users by phone number
        /// </summary>
        /// <param name="deviceName">Device name</param>
        /// <param name="studio">(-1 - all studios, 0 - studio 0,  1 - studio 1, ...,  99 - studio 99) </param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <param name="phoneNumber">Phone number</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiWhatsappUsersearchAsync(string deviceName, System.Nullable<int> studio, System.Nullable<int> encVersion, string phoneNumber, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceName">Device name</param>
        /// <param name="accountIndex">redundant (not used)</param>
        /// <param name="studio">(-1 - all studios, 0 - studio 0,  1 - studio 1, ...,  99 - studio 99) </param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <param name="dateFilter">Date filter &lt;br&gt;
        /// 0 - all meetings&lt;br&gt;
        /// 1 - today meetings&lt;br&gt;
        /// 2 - today + next 7 days meetings &lt;br&gt;
        /// 3 - today + next month</param>
        /// <param name="searchStr">Substring for search in meeting&lt;br&gt;
        /// - meeting name&lt;br&gt;
        /// - participant name&lt;br&gt;
        /// - participant email </param>
        /// <param name="maxRecords">Number of returned records</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiTeamsMeetingsAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, System.Nullable<int> dateFilter, string searchStr, System.Nullable<int> maxRecords);

        /// <param name="deviceName">Device name</param>
        /// <param name="accountIndex">redundant (not used)</param>
        /// <param name="studio">(-1 - all studios, 0 - studio 0,  1 - studio 1, ...,  99 - studio 99) </param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <param name="dateFilter">Date filter &lt;br&gt;
        /// 0 - all meetings&lt;br&gt;
        /// 1 - today meetings&lt;br&gt;
        /// 2 - today + next 7 days meetings &lt;br&gt;
        /// 3 - today + next month</param>
        /// <param name="searchStr">Substring for search in meeting&lt;br&gt;
        /// - meeting name&lt;br&gt;
        /// - participant name&lt;br&gt;
        /// - participant email </param>
        /// <param name="maxRecords">Number of returned records</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiTeamsMeetingsAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, System.Nullable<int> dateFilter, string searchStr, System.Nullable<int> maxRecords, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceName">Device name</param>
        /// <param name="accountIndex">redundant (not used)</param>
        /// <param name="studio">(-1 - all studios, 0 - studio 0,  1 - studio 1, ...,  99 - studio 99) </param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <param name="meetingId">Encoded meeting id </param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiTeamsMeetingAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, string meetingId);

        /// <param name="deviceName">Device name</param>
        /// <param name="accountIndex">redundant (not used)</param>
        /// <param name="studio">(-1 - all studios, 0 - studio 0,  1 - studio 1, ...,  99 - studio 99) </param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <param name="meetingId">Encoded meeting id </param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiTeamsMeetingAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, string meetingId, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceName">Device name</param>
        /// <param name="accountIndex">redundant (not used)</param>
        /// <param name="studio">(-1 - all studios, 0 - studio 0,  1 - studio 1, ...,  99 - studio 99) </param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <param name="meetingId">Encoded meeting id </param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiTeamsMeetingsJoinAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, string meetingId);

        /// <param name="deviceName">Device name</param>
        /// <param name="accountIndex">redundant (not used)</param>
        /// <param name="studio">(-1 - all studios, 0 - studio 0,  1 - studio 1, ...,  99 - studio 99) </param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <param name="meetingId">Encoded meeting id </param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiTeamsMeetingsJoinAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, string meetingId, System.Threading.CancellationToken cancellationToken);

        /// <param name="id">Local ID</param>
        /// <param name="deviceName">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiWebrtcCreatelinkAsync(string id, string deviceName, System.Nullable<int> studio, System.Nullable<int> encVersion);

        /// <param name="id">Local ID</param>
        /// <param name="deviceName">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiWebrtcCreatelinkAsync(string id, string deviceName, System.Nullable<int> studio, System.Nullable<int> encVersion, System.Threading.CancellationToken cancellationToken);

        /// <param name="id">Local ID</param>
        /// <param name="deviceName">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiWebrtcSendinvitationAsync(string id, string deviceName, System.Nullable<int> studio, System.Nullable<int> encVersion);

        /// <param name="id">Local ID</param>
        /// <param name="deviceName">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="encVersion">0 --&gt; resulting strings may contain '+' and '/' characters&lt;br&gt;
        /// 1 --&gt; base64url strings</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> ApiWebrtcSendinvitationAsync(string id, string deviceName, System.Nullable<int> studio, System.Nullable<int> encVersion, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="clientNumber">Phone number</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppCallingPermissionAsync(string deviceId, System.Nullable<int> studio, string clientNumber);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="clientNumber">Phone number</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppCallingPermissionAsync(string deviceId, System.Nullable<int> studio, string clientNumber, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="page">Page number</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppMessagesAsync(string deviceId, System.Nullable<int> studio, System.Nullable<int> page, System.Nullable<int> pageSize);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="page">Page number</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppMessagesAsync(string deviceId, System.Nullable<int> studio, System.Nullable<int> page, System.Nullable<int> pageSize, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="clientNumber">Client number</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppContactMessagesAsync(string deviceId, System.Nullable<int> studio, string clientNumber);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="clientNumber">Client number</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppContactMessagesAsync(string deviceId, System.Nullable<int> studio, string clientNumber, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="clientNumber">Client number</param>
        /// <param name="page">Page number</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppContactMessagesAsync(string deviceId, System.Nullable<int> studio, string clientNumber, System.Nullable<int> page, System.Nullable<int> pageSize, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="clientNumber">Client number</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppDeleteContactMessagesAsync(string deviceId, System.Nullable<int> studio, string clientNumber);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="clientNumber">Client number</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppDeleteContactMessagesAsync(string deviceId, System.Nullable<int> studio, string clientNumber, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="body">WhatsAppSendModel</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppSendAsync(string deviceId, System.Nullable<int> studio, WhatsAppSendModel body);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="body">WhatsAppSendModel</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppSendAsync(string deviceId, System.Nullable<int> studio, WhatsAppSendModel body, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="body">WhatsAppCallActionModel</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppCallingActionAsync(string deviceId, System.Nullable<int> studio, WhatsAppCallActionModel body);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="body">WhatsAppCallActionModel</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppCallingActionAsync(string deviceId, System.Nullable<int> studio, WhatsAppCallActionModel body, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="body">WhatsAppOutboundCallModel</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppCallingOutboundAsync(string deviceId, System.Nullable<int> studio, WhatsAppOutboundCallModel body);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="body">WhatsAppOutboundCallModel</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppCallingOutboundAsync(string deviceId, System.Nullable<int> studio, WhatsAppOutboundCallModel body, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="clientNumber">Client number</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppMessagesReadAsync(string deviceId, System.Nullable<int> studio, string clientNumber);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0),&lt;br&gt;
        /// 1 (Studio 1),&lt;br&gt;
        /// ...,&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="clientNumber">Client number</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppMessagesReadAsync(string deviceId, System.Nullable<int> studio, string clientNumber, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="messageId">Message id</param>
        /// <param name="value">Value (default - true)</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppMessagesNotedAsync(string deviceId, System.Nullable<int> studio, string messageId, System.Nullable<bool> value);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="messageId">Message id</param>
        /// <param name="value">Value (default - true)</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppMessagesNotedAsync(string deviceId, System.Nullable<int> studio, string messageId, System.Nullable<bool> value, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="clientNumber">Client number</param>
        /// <param name="value">Value (default - true)</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppContactFavouriteAsync(string deviceId, System.Nullable<int> studio, string clientNumber, System.Nullable<bool> value);

        /// <param name="deviceId">Device name</param>
        /// <param name="studio">0 (Studio 0)&lt;br&gt;
        /// 1 (Studio 1)&lt;br&gt;
        /// ...&lt;br&gt;
        /// 99 (Studio 99)</param>
        /// <param name="clientNumber">Client number</param>
        /// <param name="value">Value (default - true)</param>
        /// <returns>Success</returns>
        /// <exception cref="BranelorApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppContactFavouriteAsync(string deviceId, System.Nullable<int> studio, string clientNumber, System.Nullable<bool> value, System.Threading.CancellationToken cancellationToken);

    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.3.0))")]
    public partial class BranelorClient : IBranelorClient
    {
        private string _baseUrl;
        private System.Net.Http.HttpClient _httpClient;

        public BranelorClient(string baseUrl, System.Net.Http.HttpClient httpClient)
        {
            _baseUrl = baseUrl;
            _httpClient = httpClient;
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse> AzureADAccountSignInAsync(string scheme)
        {
            return AzureADAccountSignInAsync(scheme, System.Threading.CancellationToken.None);
        }

        public virtual async System.Threading.Tasks.Task<BranelorResponse> AzureADAccountSignInAsync(string scheme, System.Threading.CancellationToken cancellationToken)
        {
            using (var response_ = await SendAsync(System.Net.Http.HttpMethod.Get, "AzureAD/Account/SignIn/" + System.Uri.EscapeDataString(scheme), null, cancellationToken).ConfigureAwait(false))
            {
                return new BranelorResponse((int)response_.StatusCode);
            }
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse> AzureADAccountSignOutAsync(string scheme)
        {
            return AzureADAccountSignOutAsync(scheme, System.Threading.CancellationToken.None);
        }

        public virtual async System.Threading.Tasks.Task<BranelorResponse> AzureADAccountSignOutAsync(string scheme, System.Threading.CancellationToken cancellationToken)
        {
            using (var response_ = await SendAsync(System.Net.Http.HttpMethod.Get, "AzureAD/Account/SignOut/" + System.Uri.EscapeDataString(scheme), null, cancellationToken).ConfigureAwait(false))
            {
                return new BranelorResponse((int)response_.StatusCode);
            }
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiInfoAsync(System.Nullable<int> encVersion)
        {
            return ApiInfoAsync(encVersion, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiInfoAsync(System.Nullable<int> encVersion, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Get, "api/info", null, cancellationToken, "encVersion", encVersion);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiStudioinfoAsync(System.Nullable<int> encVersion, string deviceName, System.Nullable<int> studio)
        {
            return ApiStudioinfoAsync(encVersion, deviceName, studio, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiStudioinfoAsync(System.Nullable<int> encVersion, string deviceName, System.Nullable<int> studio, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Get, "api/studioinfo", null, cancellationToken, "encVersion", encVersion, "deviceName", deviceName, "studio", studio);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiCallaudioinfoAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> encVersion)
        {
            return ApiCallaudioinfoAsync(deviceName, accountIndex, encVersion, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiCallaudioinfoAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> encVersion, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Get, "api/callaudioinfo", null, cancellationToken, "deviceName", deviceName, "accountIndex", accountIndex, "encVersion", encVersion);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiSetndioutputAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion)
        {
            return ApiSetndioutputAsync(deviceName, accountIndex, studio, encVersion, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiSetndioutputAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Post, "api/setndioutput", null, cancellationToken, "deviceName", deviceName, "accountIndex", accountIndex, "studio", studio, "encVersion", encVersion);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiGetndioutputchannelsAsync(string deviceName, System.Nullable<int> studio, System.Nullable<int> encVersion)
        {
            return ApiGetndioutputchannelsAsync(deviceName, studio, encVersion, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiGetndioutputchannelsAsync(string deviceName, System.Nullable<int> studio, System.Nullable<int> encVersion, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Get, "api/getndioutputchannels", null, cancellationToken, "deviceName", deviceName, "studio", studio, "encVersion", encVersion);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiSetndioutputchannelAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> ndiChannelIndex, System.Nullable<int> encVersion)
        {
            return ApiSetndioutputchannelAsync(deviceName, accountIndex, studio, ndiChannelIndex, encVersion, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiSetndioutputchannelAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> ndiChannelIndex, System.Nullable<int> encVersion, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Post, "api/setndioutputchannel", null, cancellationToken, "deviceName", deviceName, "accountIndex", accountIndex, "studio", studio, "ndiChannelIndex", ndiChannelIndex, "encVersion", encVersion);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiSetdatabaseconnectionAsync(System.Nullable<int> encVersion, HybridDatabaseConnectionInfoModel body)
        {
            return ApiSetdatabaseconnectionAsync(encVersion, body, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiSetdatabaseconnectionAsync(System.Nullable<int> encVersion, HybridDatabaseConnectionInfoModel body, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Post, "api/setdatabaseconnection", body, cancellationToken, "encVersion", encVersion);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiSetzoneconfigurationAsync(System.Nullable<int> encVersion, HybridZoneConfigurationInfoModel body)
        {
            return ApiSetzoneconfigurationAsync(encVersion, body, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiSetzoneconfigurationAsync(System.Nullable<int> encVersion, HybridZoneConfigurationInfoModel body, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Post, "api/setzoneconfiguration", body, cancellationToken, "encVersion", encVersion);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<System.Net.Http.HttpResponseMessage>> TeamsCallingAsync(string id)
        {
            return TeamsCallingAsync(id, System.Threading.CancellationToken.None);
        }

        public virtual async System.Threading.Tasks.Task<BranelorResponse<System.Net.Http.HttpResponseMessage>> TeamsCallingAsync(string id, System.Threading.CancellationToken cancellationToken)
        {
            var response_ = await SendAsync(System.Net.Http.HttpMethod.Post, "teams/calling", null, cancellationToken, "id", id).ConfigureAwait(false);
            return new BranelorResponse<System.Net.Http.HttpResponseMessage>((int)response_.StatusCode, response_);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiTeamsUsersearchAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, System.Nullable<int> searchMode, string searchString, string externOrg, System.Nullable<int> maxRecords)
        {
            return ApiTeamsUsersearchAsync(deviceName, accountIndex, studio, encVersion, searchMode, searchString, externOrg, maxRecords, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiTeamsUsersearchAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, System.Nullable<int> searchMode, string searchString, string externOrg, System.Nullable<int> maxRecords, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Get, "api/teams/usersearch", null, cancellationToken, "deviceName", deviceName, "accountIndex", accountIndex, "studio", studio, "encVersion", encVersion, "searchMode", searchMode, "searchString", searchString, "externOrg", externOrg, "maxRecords", maxRecords);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiWhatsappUsersearchAsync(string deviceName, System.Nullable<int> studio, System.Nullable<int> encVersion, string phoneNumber)
        {
            return ApiWhatsappUsersearchAsync(deviceName, studio, encVersion, phoneNumber, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiWhatsappUsersearchAsync(string deviceName, System.Nullable<int> studio, System.Nullable<int> encVersion, string phoneNumber, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Get, "api/whatsapp/usersearch", null, cancellationToken, "deviceName", deviceName, "studio", studio, "encVersion", encVersion, "phoneNumber", phoneNumber);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiTeamsMeetingsAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, System.Nullable<int> dateFilter, string searchStr, System.Nullable<int> maxRecords)
        {
            return ApiTeamsMeetingsAsync(deviceName, accountIndex, studio, encVersion, dateFilter, searchStr, maxRecords, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiTeamsMeetingsAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, System.Nullable<int> dateFilter, string searchStr, System.Nullable<int> maxRecords, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Get, "api/teams/meetings", null, cancellationToken, "deviceName", deviceName, "accountIndex", accountIndex, "studio", studio, "encVersion", encVersion, "dateFilter", dateFilter, "searchStr", searchStr, "maxRecords", maxRecords);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiTeamsMeetingAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, string meetingId)
        {
            return ApiTeamsMeetingAsync(deviceName, accountIndex, studio, encVersion, meetingId, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiTeamsMeetingAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, string meetingId, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Get, "api/teams/meeting", null, cancellationToken, "deviceName", deviceName, "accountIndex", accountIndex, "studio", studio, "encVersion", encVersion, "meetingId", meetingId);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiTeamsMeetingsJoinAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, string meetingId)
        {
            return ApiTeamsMeetingsJoinAsync(deviceName, accountIndex, studio, encVersion, meetingId, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiTeamsMeetingsJoinAsync(string deviceName, System.Nullable<int> accountIndex, System.Nullable<int> studio, System.Nullable<int> encVersion, string meetingId, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Post, "api/teams/meetings/join", null, cancellationToken, "deviceName", deviceName, "accountIndex", accountIndex, "studio", studio, "encVersion", encVersion, "meetingId", meetingId);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiWebrtcCreatelinkAsync(string id, string deviceName, System.Nullable<int> studio, System.Nullable<int> encVersion)
        {
            return ApiWebrtcCreatelinkAsync(id, deviceName, studio, encVersion, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiWebrtcCreatelinkAsync(string id, string deviceName, System.Nullable<int> studio, System.Nullable<int> encVersion, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Post, "api/webrtc/createlink", null, cancellationToken, "id", id, "deviceName", deviceName, "studio", studio, "encVersion", encVersion);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiWebrtcSendinvitationAsync(string id, string deviceName, System.Nullable<int> studio, System.Nullable<int> encVersion)
        {
            return ApiWebrtcSendinvitationAsync(id, deviceName, studio, encVersion, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> ApiWebrtcSendinvitationAsync(string id, string deviceName, System.Nullable<int> studio, System.Nullable<int> encVersion, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Post, "api/webrtc/sendinvitation", null, cancellationToken, "id", id, "deviceName", deviceName, "studio", studio, "encVersion", encVersion);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppCallingPermissionAsync(string deviceId, System.Nullable<int> studio, string clientNumber)
        {
            return WhatsAppCallingPermissionAsync(deviceId, studio, clientNumber, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppCallingPermissionAsync(string deviceId, System.Nullable<int> studio, string clientNumber, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Get, "api/whatsapp/calling/permission", null, cancellationToken, "deviceId", deviceId, "studio", studio, "clientNumber", clientNumber);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppMessagesAsync(string deviceId, System.Nullable<int> studio, System.Nullable<int> page, System.Nullable<int> pageSize)
        {
            return WhatsAppMessagesAsync(deviceId, studio, page, pageSize, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppMessagesAsync(string deviceId, System.Nullable<int> studio, System.Nullable<int> page, System.Nullable<int> pageSize, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Get, "api/whatsapp/messages", null, cancellationToken, "deviceId", deviceId, "studio", studio, "page", page, "pageSize", pageSize);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppMessagesAsync(string deviceId, System.Nullable<int> studio, System.Nullable<int> page, System.Nullable<int> pageSize, string search, string numbers, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Get, "api/whatsapp/messages", null, cancellationToken, "deviceId", deviceId, "studio", studio, "page", page, "pageSize", pageSize, "search", search, "numbers", numbers);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppContactMessagesAsync(string deviceId, System.Nullable<int> studio, string clientNumber)
        {
            return WhatsAppContactMessagesAsync(deviceId, studio, clientNumber, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppContactMessagesAsync(string deviceId, System.Nullable<int> studio, string clientNumber, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Get, "api/whatsapp/contact/messages", null, cancellationToken, "deviceId", deviceId, "studio", studio, "clientNumber", clientNumber);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppContactMessagesAsync(string deviceId, System.Nullable<int> studio, string clientNumber, System.Nullable<int> page, System.Nullable<int> pageSize, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Get, "api/whatsapp/contact/messages", null, cancellationToken, "deviceId", deviceId, "studio", studio, "clientNumber", clientNumber, "page", page, "pageSize", pageSize);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppDeleteContactMessagesAsync(string deviceId, System.Nullable<int> studio, string clientNumber)
        {
            return WhatsAppDeleteContactMessagesAsync(deviceId, studio, clientNumber, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppDeleteContactMessagesAsync(string deviceId, System.Nullable<int> studio, string clientNumber, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Delete, "api/whatsapp/contact/messages", null, cancellationToken, "deviceId", deviceId, "studio", studio, "clientNumber", clientNumber);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppSendAsync(string deviceId, System.Nullable<int> studio, WhatsAppSendModel body)
        {
            return WhatsAppSendAsync(deviceId, studio, body, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppSendAsync(string deviceId, System.Nullable<int> studio, WhatsAppSendModel body, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Post, "api/whatsapp/send", body, cancellationToken, "deviceId", deviceId, "studio", studio);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppCallingActionAsync(string deviceId, System.Nullable<int> studio, WhatsAppCallActionModel body)
        {
            return WhatsAppCallingActionAsync(deviceId, studio, body, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppCallingActionAsync(string deviceId, System.Nullable<int> studio, WhatsAppCallActionModel body, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Post, "api/whatsapp/calling/action", body, cancellationToken, "deviceId", deviceId, "studio", studio);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppCallingOutboundAsync(string deviceId, System.Nullable<int> studio, WhatsAppOutboundCallModel body)
        {
            return WhatsAppCallingOutboundAsync(deviceId, studio, body, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppCallingOutboundAsync(string deviceId, System.Nullable<int> studio, WhatsAppOutboundCallModel body, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Post, "api/whatsapp/calling/outbound", body, cancellationToken, "deviceId", deviceId, "studio", studio);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppMessagesReadAsync(string deviceId, System.Nullable<int> studio, string clientNumber)
        {
            return WhatsAppMessagesReadAsync(deviceId, studio, clientNumber, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppMessagesReadAsync(string deviceId, System.Nullable<int> studio, string clientNumber, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Post, "api/whatsapp/messages/read", null, cancellationToken, "deviceId", deviceId, "studio", studio, "clientNumber", clientNumber);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppMessagesNotedAsync(string deviceId, System.Nullable<int> studio, string messageId, System.Nullable<bool> value)
        {
            return WhatsAppMessagesNotedAsync(deviceId, studio, messageId, value, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppMessagesNotedAsync(string deviceId, System.Nullable<int> studio, string messageId, System.Nullable<bool> value, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Post, "api/whatsapp/messages/noted", null, cancellationToken, "deviceId", deviceId, "studio", studio, "messageId", messageId, "value", value);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppContactFavouriteAsync(string deviceId, System.Nullable<int> studio, string clientNumber, System.Nullable<bool> value)
        {
            return WhatsAppContactFavouriteAsync(deviceId, studio, clientNumber, value, System.Threading.CancellationToken.None);
        }

        public virtual System.Threading.Tasks.Task<BranelorResponse<string>> WhatsAppContactFavouriteAsync(string deviceId, System.Nullable<int> studio, string clientNumber, System.Nullable<bool> value, System.Threading.CancellationToken cancellationToken)
        {
            return SendForTextAsync(System.Net.Http.HttpMethod.Post, "api/whatsapp/contact/favourite", null, cancellationToken, "deviceId", deviceId, "studio", studio, "clientNumber", clientNumber, "value", value);
        }

        private async System.Threading.Tasks.Task<BranelorResponse<string>> SendForTextAsync(System.Net.Http.HttpMethod method, string route, object body, System.Threading.CancellationToken cancellationToken, params object[] query)
        {
            using (var response_ = await SendAsync(method, route, body, cancellationToken, query).ConfigureAwait(false))
            {
                var responseText_ = await response_.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                return new BranelorResponse<string>((int)response_.StatusCode, responseText_);
            }
        }

        /// <summary>
        /// Sends the request (query: pairs of name and value, null values left out); a status other than 2xx throws <see cref="BranelorApiException"/>.
        /// </summary>
        private async System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> SendAsync(System.Net.Http.HttpMethod method, string route, object body, System.Threading.CancellationToken cancellationToken, params object[] query)
        {
            var urlBuilder_ = new System.Text.StringBuilder(_baseUrl.TrimEnd('/')).Append('/').Append(route);
            var separator_ = '?';
            for (var i = 0; i < query.Length; i += 2)
            {
                if (query[i + 1] != null)
                {
                    var value_ = query[i + 1] is bool b_ ? (b_ ? "true" : "false") : System.Convert.ToString(query[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                    urlBuilder_.Append(separator_).Append(System.Uri.EscapeDataString((string)query[i])).Append('=').Append(System.Uri.EscapeDataString(value_));
                    separator_ = '&';
                }
            }

            using (var request_ = new System.Net.Http.HttpRequestMessage(method, urlBuilder_.ToString()))
            {
                if (body != null)
                {
                    request_.Content = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json");
                }
                request_.Headers.Accept.Add(System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                var response_ = await _httpClient.SendAsync(request_, System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                var status_ = (int)response_.StatusCode;
                if (status_ >= 200 && status_ < 300)
                {
                    return response_;
                }

                using (response_)
                {
                    var responseData_ = await response_.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                    throw new BranelorApiException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseData_, null);
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.3.0))")]
    public partial class BranelorResponse
    {
        public int StatusCode { get; private set; }

        public BranelorResponse(int statusCode)
        {
            StatusCode = statusCode;
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.3.0))")]
    public partial class BranelorResponse<TResult> : BranelorResponse
    {
        public TResult Result { get; private set; }

        public BranelorResponse(int statusCode, TResult result)
            : base(statusCode)
        {
            Result = result;
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.3.0))")]
    public partial class BranelorApiException : System.Exception
    {
        public int StatusCode { get; private set; }

        public string Response { get; private set; }

        public BranelorApiException(string message, int statusCode, string response, System.Exception innerException)
            : base(message + "\n\nStatus: " + statusCode + "\nResponse: \n" + ((response == null) ? "(null)" : response.Substring(0, response.Length >= 512 ? 512 : response.Length)), innerException)
        {
            StatusCode = statusCode;
            Response = response;
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.9.0.0 (Newtonsoft.Json v13.0.3.0)")]
    public partial class HybridDatabaseConnectionInfoModel
    {
        [Newtonsoft.Json.JsonProperty("deviceName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DeviceName { get; set; }

        [Newtonsoft.Json.JsonProperty("studio", Required = Newtonsoft.Json.Required.Default)]
        public int Studio { get; set; }

        [Newtonsoft.Json.JsonProperty("sqlServer", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SqlServer { get; set; }

        [Newtonsoft.Json.JsonProperty("sqlDatabase", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SqlDatabase { get; set; }

        [Newtonsoft.Json.JsonProperty("sqlUser", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SqlUser { get; set; }

        [Newtonsoft.Json.JsonProperty("sqlPassword", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SqlPassword { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.9.0.0 (Newtonsoft.Json v13.0.3.0)")]
    public partial class HybridZoneConfigurationInfoModel
    {
        [Newtonsoft.Json.JsonProperty("schemaVersion", Required = Newtonsoft.Json.Required.Default)]
        public int SchemaVersion { get; set; }

        [Newtonsoft.Json.JsonProperty("deviceName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DeviceName { get; set; }

        [Newtonsoft.Json.JsonProperty("sourceVersion", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SourceVersion { get; set; }

        [Newtonsoft.Json.JsonProperty("timestampUtc", Required = Newtonsoft.Json.Required.Default)]
        public System.DateTimeOffset TimestampUtc { get; set; }

        [Newtonsoft.Json.JsonProperty("zoneId", Required = Newtonsoft.Json.Required.Default)]
        public int ZoneId { get; set; }

        [Newtonsoft.Json.JsonProperty("zoneName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ZoneName { get; set; }

        [Newtonsoft.Json.JsonProperty("studios", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<HybridStudioConfigurationInfoModel> Studios { get; set; }

        [Newtonsoft.Json.JsonProperty("unassignedCallerLines", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<HybridCallerLineInfoModel> UnassignedCallerLines { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.9.0.0 (Newtonsoft.Json v13.0.3.0)")]
    public partial class HybridStudioConfigurationInfoModel
    {
        [Newtonsoft.Json.JsonProperty("studio", Required = Newtonsoft.Json.Required.Default)]
        public int Studio { get; set; }

        [Newtonsoft.Json.JsonProperty("name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("callerLines", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<HybridCallerLineInfoModel> CallerLines { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.9.0.0 (Newtonsoft.Json v13.0.3.0)")]
    public partial class HybridCallerLineInfoModel
    {
        [Newtonsoft.Json.JsonProperty("line", Required = Newtonsoft.Json.Required.Default)]
        public int Line { get; set; }

        [Newtonsoft.Json.JsonProperty("label", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Label { get; set; }

        [Newtonsoft.Json.JsonProperty("teams", Required = Newtonsoft.Json.Required.Default)]
        public bool Teams { get; set; }

        [Newtonsoft.Json.JsonProperty("webRtc", Required = Newtonsoft.Json.Required.Default)]
        public bool WebRtc { get; set; }

        [Newtonsoft.Json.JsonProperty("whatsApp", Required = Newtonsoft.Json.Required.Default)]
        public bool WhatsApp { get; set; }

        [Newtonsoft.Json.JsonProperty("video", Required = Newtonsoft.Json.Required.Default)]
        public bool Video { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.9.0.0 (Newtonsoft.Json v13.0.3.0)")]
    public partial class WhatsAppSendModel
    {
        [Newtonsoft.Json.JsonProperty("to", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string To { get; set; }

        [Newtonsoft.Json.JsonProperty("type", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Type { get; set; }

        [Newtonsoft.Json.JsonProperty("message", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Message { get; set; }

        [Newtonsoft.Json.JsonProperty("replyToMessageId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ReplyToMessageId { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.9.0.0 (Newtonsoft.Json v13.0.3.0)")]
    public partial class WhatsAppCallActionModel
    {
        [Newtonsoft.Json.JsonProperty("callId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CallId { get; set; }

        [Newtonsoft.Json.JsonProperty("action", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Action { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.9.0.0 (Newtonsoft.Json v13.0.3.0)")]
    public partial class WhatsAppOutboundCallModel
    {
        [Newtonsoft.Json.JsonProperty("toNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ToNumber { get; set; }
    }
}

#pragma warning restore 108
#pragma warning restore 1591
