using System;

/**
 * \ingroup publicApi
 */

/// <summary>
/// Defines the OnSerialize Send and Receive options for the PhotonTransformView's rigidbody property of type RigidbodyOnPunViewSerialization.
/// </summary>
public enum OnSerializeRigidBody
{
    /// <summary>
    /// Will enable the OnSerialize Send and Receive for velocity
    /// </summary>
    OnlyVelocity,

    /// <summary>
    /// Will enable the OnSerialize Send and Receive for angular velocity
    /// </summary>
    OnlyAngularVelocity,

    /// <summary>
    /// Will enable the OnSerialize Send and Receive for velocity and angular velocity
    /// </summary>
    All,
}

/// <summary>
/// Defines the OnSerialize Send and Receive options for the PhotonTransformView's transform property dropdown options.
/// </summary>
public enum OnSerializeTransform
{
    /// <summary>
    /// Will enable the OnSerialize Send and Receive for position
    /// </summary>
    OnlyPosition,

    /// <summary>
    /// Will enable the OnSerialize Send and Receive for rotation
    /// </summary>
    OnlyRotation,

    /// <summary>
    /// Will enable the OnSerialize Send and Receive for scale
    /// </summary>
    OnlyScale,

    /// <summary>
    /// Will enable the OnSerialize Send and Receive for position and rotation
    /// </summary>
    PositionAndRotation,

    /// <summary>
    /// Will enable the OnSerialize Send and Receive for position, rotation and scale
    /// </summary>
    All,
}

/// <summary>
/// Defines possible values for PhotonNetwork.autoCleanUpPlayerObjects and PhotonView.synchronization
/// </summary>
public enum ViewSynchronization
{
    /// <summary>
    /// No serialization updates are sent for this view.
    /// </summary>
    Off,
    /// <summary>
    /// Sent reliably, and only values changed since the last update are transferred.
    /// </summary>
    ReliableDeltaCompressed,
    /// <summary>
    /// Sent unreliably on every update, whether changed or not.
    /// </summary>
    Unreliable,
    /// <summary>
    /// Sent unreliably, and sending stops while values stay the same.
    /// </summary>
    UnreliableOnChange,
}

/// <summary>
/// ONCE is 0, and LOOP follows as 1.
/// </summary>
public enum eWrapMode
{
    ONCE = 0,
    LOOP
}

/// <summary>
/// AUTO is 0, AUTOCLOSED 1 and EXPLICIT 2.
/// </summary>
public enum eEndPointsMode
{
    AUTO = 0,
    AUTOCLOSED,
    EXPLICIT
}

/// <summary>
/// Enum of ServerConnections, which a client can use
/// </summary>
public enum ServerConnection
{
    /// <summary>
    /// Master server handles lobby and matchmaking.
    /// </summary>
    MasterServer,
    /// <summary>
    /// Game server hosts the room once it is joined.
    /// </summary>
    GameServer,
    /// <summary>
    /// Name server selects the master server for a region.
    /// </summary>
    NameServer,
}

/// <summary>
/// Available CloudRegionCodes. Set PhotonServerSettings.HostType to MasterServer to use a specific region.
/// </summary>
public enum CloudRegionCode
{
    /// <summary>Europe</summary>
    eu,
    /// <summary>North America</summary>
    us,
    /// <summary>Asia</summary>
    asia,
    /// <summary>Japan</summary>
    jp,
    /// <summary>No specific region selected</summary>
    none,
}

/// <summary>
/// State values for a client, which makes Photon initialize it's components (e.g. the MasterServer connection) as needed.
/// </summary>
public enum ConnectionState
{
    /// <summary>
    /// Disconnected is 0, so it is the default value.
    /// </summary>
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication,
}

/// <summary>
/// Available logging levels for PUN's internal logging.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>Show only errors. Minimal output. Note: Some might be "expected errors" and are logged with warning level.</summary>
    ErrorsOnly,
    /// <summary>Logs some of the workflow, calls and results.</summary>
    Informational,
    /// <summary>Every bit of information is logged. This can be useful for debugging.</summary>
    Full
}

/// <summary>
///  Identifiers for custom authentication services. Used in OpAuthenticate during connect.
/// </summary>
/// <remarks>
///  return PhotonNetwork.AuthenticateCustom(this);
///
///  public void OnCustomAuthenticationResponse(Dictionary&lt; string, object&gt; data) { ... }
///
///  public void OnCustomAuthenticationFailed(string debugMessage) { ... }
/// </remarks>
public enum CustomAuthenticationType : byte
{
    /// <summary>Use a custom authentification service. Currently the only implemented option.</summary>
    Custom = 0,
    /// <summary>(not available yet) Connects and authenticates your Steam account. Set Steam Publisher ID in the Dashboard</summary>
    Steam = 1,
    /// <summary>(not available yet). Connects and authenticates your Facebook account. Set Facebook AppId in the Dashboard</summary>
    Facebook = 2,
    /// <summary>Disables custom authentification. Same as not providing CustomAuthenticationValues for connect (which is optional).</summary>
    None = byte.MaxValue
}

/// <summary>
/// Options for optimized lobby types. Default is Lobby. Used in PhotonNetwork.CreateRoom.
/// </summary>
/// <remarks>
/// If a room gets created which specifies a lobby other than default, this can have two effects:<br/>
/// A) The room will be hidden from the default lobby and only lists the lobby's name and
///    properties PhotonNetwork.room.customProperties for the lobby's name.<br/>
/// or, the other possible effect is<br/>
/// B) The room will be hidden from the default lobby and not listed at all.<br/><br/>
/// This effect depends on the lobby's type as follows:<br/>
/// - Type A (default): The room WILL be listed in the lobby specified!<br/>
/// - Type B: This lobby will NOT appear in the room list (unlike rooms of SqlLobby type)<br/>
/// To JOIN a room of type A, the lobby has to be known. Default lobby can be used in any case as it is known from initialization.<br/>
/// To join a random room of type A, one has to join the typed lobby and use PhotonNetwork.JoinRandomRoom on it.<br/>
/// Type B rooms may be best for matchmaking and get created randomly, being hidden until you know their name.<br/>
/// </remarks>
/// <example>
/// myLobby = new TypedLobby("myLobby", LobbyType.SqlLobby);<br/>
/// PhotonNetwork.CreateRoom("newRoom", true, true, maxPlayers, null, sqlLobbyRoomFilter, myLobby);<br/>
/// </example>
public enum LobbyType : byte
{
    /// <summary>Default lobby, formerly (2012) known as lobby type "Lobby". This one is ready for name-filtering, but not for SQL-filtering.</summary>
    Default = 0,
    /// <summary>This is a hidden lobby more flexible with filter by SQL</summary>
    SqlLobby = 2,
}

/// <summary>
/// Kinds of operations a client can use to get into a room.
/// </summary>
enum JoinType
{
    /// <summary>
    /// Creates a new room.
    /// </summary>
    CreateGame,
    /// <summary>
    /// Joins a room by name.
    /// </summary>
    JoinGame,
    /// <summary>
    /// Joins any matching open room.
    /// </summary>
    JoinRandomGame,
    /// <summary>
    /// Joins the named room, creating it if it does not exist.
    /// </summary>
    JoinOrCreateOnDemand,
}

/// <summary>
/// Mode choice for Random Matchmaking.
/// </summary>
public enum MatchmakingMode : byte
{
    /// <summary>Fill rooms first. Proritize existing, not full rooms.</summary>
    FillRoom,
    /// <summary>Take a room with the highest player count. This Mode refers to "Serialization" and NOT "Load Balancing".</summary>
    SerialMatching,
    /// <summary>Take a random room. Can be used for load balancing (sporadic join of rooms).</summary>
    RandomMatching
}
