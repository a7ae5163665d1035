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
}

#pragma warning restore 108
#pragma warning restore 1591
