// Stand-in for the Google Play Games plugin (a sign-in service and a turn-based match server): a plain in-memory server that
// signs in the device's account and keeps the matches and invitations of every account that has signed in.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> where T : class, new()
{
    static T s_Instance;

    public static T Instance { get { return s_Instance ?? (s_Instance = new T()); } }

    internal static void Clear()
    {
        s_Instance = null;
    }
}

public static class GooglePlayServer
{
    /// <summary>
    /// The Google account set up on this device; the host's "account NAME" sets it.
    /// </summary>
    public static string DeviceAccount;

    internal static readonly List<GooglePlayerTemplate> s_Accounts = new List<GooglePlayerTemplate>();
    internal static readonly List<GP_TBM_Match> s_Matches = new List<GP_TBM_Match>();
    internal static readonly List<GP_Invite> s_Invites = new List<GP_Invite>();
    internal static int s_Updates;

    public static void Reset()
    {
        DeviceAccount = null;
        s_Accounts.Clear();
        s_Matches.Clear();
        s_Invites.Clear();
        s_Updates = 0;
        SA_Singleton<GooglePlayManager>.Clear();
        SA_Singleton<GooglePlayConnection>.Clear();
        SA_Singleton<GooglePlayTBM>.Clear();
        SA_Singleton<GooglePlayInvitationManager>.Clear();
        GooglePlayConnection.ActionConnectionResultReceived = null;
        GooglePlayTBM.ActionMatchInitiated = null;
        GooglePlayTBM.ActionMatchCreationCanceled = null;
        GooglePlayTBM.ActionMatchesResultLoaded = null;
        GooglePlayTBM.ActionMatchReceived = null;
        GooglePlayInvitationManager.ActionInvitationReceived = null;
        GooglePlayInvitationManager.ActionInvitationAccepted = null;
    }

    internal static void Touch(GP_TBM_Match match)
    {
        match.m_LastUpdate = ++s_Updates;
    }

    internal static GP_Participant Me(GP_TBM_Match match)
    {
        GooglePlayerTemplate me = GooglePlayManager.Instance.player;
        return me == null ? null : match.Participants.Find(p => p.playerId == me.playerId);
    }

    internal static GP_TBM_Match Find(string matchId)
    {
        return s_Matches.Find(m => m.Id == matchId);
    }

    /// <summary>
    /// A move from a participant who does not hold the turn is refused.
    /// </summary>
    internal static bool Refuses(GP_TBM_Match match)
    {
        GP_Participant me = Me(match);
        if (me != null && me.id == match.PendingParticipantId)
            return false;
        Engine.Print("[google play] " + match.Id + ": refused, not the signed-in player's turn");
        return true;
    }
}

public class GooglePlayerTemplate
{
    public string playerId;
    public string name;
    public Texture2D icon;

    public bool hasIconImage { get { return icon != null; } }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public GooglePlayerTemplate player;

    public GooglePlayerTemplate GetPlayerById(string playerId)
    {
        return GooglePlayServer.s_Accounts.Find(p => p.playerId == playerId);
    }
}

public class GooglePlayConnectionResult
{
    public const int SIGN_IN_REQUIRED = 4;

    public bool IsSuccess;
    public int code;
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public void Connect()
    {
        string account = GooglePlayServer.DeviceAccount;
        if (string.IsNullOrEmpty(account))
        {
            Engine.Print("[google play] no Google account on this device");
            ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { code = GooglePlayConnectionResult.SIGN_IN_REQUIRED });
            return;
        }
        GooglePlayerTemplate player = GooglePlayServer.s_Accounts.Find(p => p.name == account);
        if (player == null)
            player = new GooglePlayerTemplate { playerId = "g" + (GooglePlayServer.s_Accounts.Count + 1), name = account, icon = new Texture2D(96, 96) { name = account + "'s picture" } };
        GooglePlayServer.s_Accounts.Remove(player);
        GooglePlayServer.s_Accounts.Add(player);
        GooglePlayManager.Instance.player = player;
        Engine.Print("[google play] " + account + " signed in");
        // The result arrives before Connect returns; with the real plugin it comes later, once
        // Google's sign-in has run.
        ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { IsSuccess = true });
        GooglePlayInvitationManager.Instance.ReportInvitations();
    }

    public void Disconnect()
    {
        Engine.Print("[google play] signed out");
        GooglePlayManager.Instance.player = null;
    }
}

public enum GP_TBM_MatchStatus
{
    MATCH_STATUS_ACTIVE,
    MATCH_STATUS_COMPLETE,
    MATCH_STATUS_CANCELED
}

public enum GP_TBM_MatchTurnStatus
{
    MATCH_TURN_STATUS_INVITED,
    MATCH_TURN_STATUS_MY_TURN,
    MATCH_TURN_STATUS_THEIR_TURN,
    MATCH_TURN_STATUS_COMPLETE
}

public enum GP_RTM_ParticipantStatus
{
    STATUS_INVITED,
    STATUS_JOINED,
    STATUS_DECLINED,
    STATUS_LEFT
}

public enum GP_TBM_MatchesSortOrder
{
    SORT_ORDER_MOST_RECENT_FIRST
}

public class GP_Participant
{
    public string id;
    public string playerId;
    public string DisplayName;
    public GP_RTM_ParticipantStatus Status;
}

public class GP_ParticipantResult
{
    public string ParticipantId;
    public int Result;
    public int Placing;

    public GP_ParticipantResult(string participantId, int result, int placing)
    {
        ParticipantId = participantId;
        Result = result;
        Placing = placing;
    }
}

public class GP_TBM_Match
{
    public string Id;
    public byte[] Data;
    public GP_TBM_MatchStatus Status;
    public List<GP_Participant> Participants = new List<GP_Participant>();
    public int AvailableAutoMatchSlots;
    public string PendingParticipantId;
    public GP_ParticipantResult[] Results;
    internal int m_LastUpdate;

    /// <summary>
    /// Seen from the signed-in player.
    /// </summary>
    public GP_TBM_MatchTurnStatus TurnStatus
    {
        get
        {
            GP_Participant me = GooglePlayServer.Me(this);
            if (Status != GP_TBM_MatchStatus.MATCH_STATUS_ACTIVE || me == null)
                return GP_TBM_MatchTurnStatus.MATCH_TURN_STATUS_COMPLETE;
            if (me.Status == GP_RTM_ParticipantStatus.STATUS_INVITED)
                return GP_TBM_MatchTurnStatus.MATCH_TURN_STATUS_INVITED;
            return me.id == PendingParticipantId ? GP_TBM_MatchTurnStatus.MATCH_TURN_STATUS_MY_TURN : GP_TBM_MatchTurnStatus.MATCH_TURN_STATUS_THEIR_TURN;
        }
    }
}

public class GP_Invite
{
    public string Id;
    public GP_Participant Participant;
    internal GP_TBM_Match m_Match;
    internal GP_Participant m_Invitee;
}

public class AndroidActivityResult
{
}

public class GP_TBM_MatchInitiatedResult
{
    public bool IsSucceeded;
    public GP_TBM_Match Match;
}

public class GP_TBM_LoadMatchesResult
{
    public Dictionary<string, GP_TBM_Match> LoadedMatches = new Dictionary<string, GP_TBM_Match>();
}

public class GooglePlayTBM : SA_Singleton<GooglePlayTBM>
{
    public static Action<GP_TBM_MatchInitiatedResult> ActionMatchInitiated;
    public static Action<AndroidActivityResult> ActionMatchCreationCanceled;
    public static Action<GP_TBM_LoadMatchesResult> ActionMatchesResultLoaded;
    public static Action<GP_TBM_Match, bool> ActionMatchReceived;

    /// <summary>
    /// Pairs the player with the other account seen last: a quick match joins it at once, a friends match invites it.
    /// </summary>
    public void StartSelectOpponentsView(int minPlayers, int maxPlayers, bool allowAutomatch)
    {
        GooglePlayerTemplate me = GooglePlayManager.Instance.player;
        GooglePlayerTemplate other = GooglePlayServer.s_Accounts.FindLast(p => p.playerId != me.playerId);
        if (other == null)
        {
            Engine.Print("[google play] no opponent to pick");
            if (allowAutomatch)
                ActionMatchInitiated?.Invoke(new GP_TBM_MatchInitiatedResult());
            else
                ActionMatchCreationCanceled?.Invoke(new AndroidActivityResult());
            return;
        }
        GP_TBM_Match match = new GP_TBM_Match { Id = "match-" + (GooglePlayServer.s_Matches.Count + 1) };
        match.Participants.Add(new GP_Participant { id = "p_1", playerId = me.playerId, DisplayName = me.name, Status = GP_RTM_ParticipantStatus.STATUS_JOINED });
        match.Participants.Add(new GP_Participant { id = "p_2", playerId = other.playerId, DisplayName = other.name, Status = allowAutomatch ? GP_RTM_ParticipantStatus.STATUS_JOINED : GP_RTM_ParticipantStatus.STATUS_INVITED });
        match.PendingParticipantId = "p_1";
        GooglePlayServer.Touch(match);
        GooglePlayServer.s_Matches.Add(match);
        Engine.Print("[google play] " + match.Id + ": " + me.name + " against " + other.name);
        ActionMatchInitiated?.Invoke(new GP_TBM_MatchInitiatedResult { IsSucceeded = true, Match = match });
    }

    /// <summary>
    /// An invited opponent gets the invitation once the turn is handed to them.
    /// </summary>
    public void TakeTrun(string matchId, byte[] matchData, string pendingParticipantId)
    {
        GP_TBM_Match match = GooglePlayServer.Find(matchId);
        if (GooglePlayServer.Refuses(match))
            return;
        match.Data = matchData;
        match.PendingParticipantId = pendingParticipantId;
        GooglePlayServer.Touch(match);
        GP_Participant next = match.Participants.Find(p => p.id == pendingParticipantId);
        Engine.Print("[google play] " + matchId + ": turn to " + (next == null ? "nobody" : next.DisplayName));
        if (next != null && next.Status == GP_RTM_ParticipantStatus.STATUS_INVITED && !GooglePlayServer.s_Invites.Exists(i => i.m_Match == match))
            GooglePlayServer.s_Invites.Add(new GP_Invite { Id = "invite-" + matchId, Participant = GooglePlayServer.Me(match), m_Match = match, m_Invitee = next });
    }

    public void FinishMatch(string matchId, byte[] matchData)
    {
        Engine.Print("[google play] " + matchId + ": acknowledged");
    }

    public void FinishMatch(string matchId, byte[] matchData, GP_ParticipantResult[] results)
    {
        GP_TBM_Match match = GooglePlayServer.Find(matchId);
        if (GooglePlayServer.Refuses(match))
            return;
        match.Data = matchData;
        match.Results = results;
        match.Status = GP_TBM_MatchStatus.MATCH_STATUS_COMPLETE;
        match.PendingParticipantId = null;
        GooglePlayServer.Touch(match);
        Engine.Print("[google play] " + matchId + ": finished");
    }

    public void LoadAllMatchesInfo(GP_TBM_MatchesSortOrder order)
    {
        List<GP_TBM_Match> mine = GooglePlayServer.s_Matches.FindAll(m => GooglePlayServer.Me(m) != null && GooglePlayServer.Me(m).Status == GP_RTM_ParticipantStatus.STATUS_JOINED);
        mine.Sort((a, b) => b.m_LastUpdate.CompareTo(a.m_LastUpdate));
        GP_TBM_LoadMatchesResult result = new GP_TBM_LoadMatchesResult();
        foreach (GP_TBM_Match m in mine)
            result.LoadedMatches.Add(m.Id, m);
        ActionMatchesResultLoaded?.Invoke(result);
    }

    public void ShowInbox()
    {
        List<GP_TBM_Match> waiting = GooglePlayServer.s_Matches.FindAll(m => m.Status == GP_TBM_MatchStatus.MATCH_STATUS_ACTIVE && m.TurnStatus == GP_TBM_MatchTurnStatus.MATCH_TURN_STATUS_MY_TURN);
        waiting.Sort((a, b) => b.m_LastUpdate.CompareTo(a.m_LastUpdate));
        if (waiting.Count == 0)
        {
            Engine.Print("[google play] inbox: no match waiting on you");
            return;
        }
        // Picks the latest match waiting on this player; the real inbox is Google's screen, where
        // the player chooses and invitations also show.
        ActionMatchReceived?.Invoke(waiting[0], true);
    }

    public void AcceptInvitation(string invitationId)
    {
        GP_Invite invite = GooglePlayServer.s_Invites.Find(i => i.Id == invitationId);
        GooglePlayServer.s_Invites.Remove(invite);
        invite.m_Invitee.Status = GP_RTM_ParticipantStatus.STATUS_JOINED;
        GooglePlayServer.Touch(invite.m_Match);
        ActionMatchReceived?.Invoke(invite.m_Match, true);
    }

    public void DismissInvitation(string invitationId)
    {
        GP_Invite invite = GooglePlayServer.s_Invites.Find(i => i.Id == invitationId);
        GooglePlayServer.s_Invites.Remove(invite);
        invite.m_Invitee.Status = GP_RTM_ParticipantStatus.STATUS_DECLINED;
        invite.m_Match.Status = GP_TBM_MatchStatus.MATCH_STATUS_CANCELED;
        Engine.Print("[google play] " + invite.m_Match.Id + ": invitation declined");
    }
}

public class GooglePlayInvitationManager : SA_Singleton<GooglePlayInvitationManager>
{
    public static Action<GP_Invite> ActionInvitationReceived;
    public static Action<GP_Invite> ActionInvitationAccepted;

    bool m_Listening;

    public void RegisterInvitationListener()
    {
        m_Listening = true;
    }

    internal void ReportInvitations()
    {
        GooglePlayerTemplate me = GooglePlayManager.Instance.player;
        if (!m_Listening)
            return;
        foreach (GP_Invite invite in GooglePlayServer.s_Invites.FindAll(i => i.m_Invitee.playerId == me.playerId))
            ActionInvitationReceived?.Invoke(invite);
    }
}
