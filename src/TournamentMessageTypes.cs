using UnityEngine;

/// <summary>
/// Message codes must stay identical on client and server. Each protocol group is offset from base
/// 200, so leaderboard codes begin at 1001.
/// </summary>
public class TournamentMessageTypes
{
	/**Client-to-Backend Message Codes**/
	const short TournamentCodeBase = 200;
	public static short Authenticate = TournamentCodeBase+0;


	/**Client-to-Backend Message Response Codes**/
	public static short OnAuthenticated = TournamentCodeBase+1;


	/** Client-to-??? Status Check Protocol ... aliveness **/
	const short AliveCheckCodeBase = TournamentCodeBase+600;
	public static short PingKeepAlive = AliveCheckCodeBase+1;

	/** Server-to-Client Status Check Protocol Response Code **/
	public static short PongKeepAlive = AliveCheckCodeBase+2;



	/** Client-to-Backend: Ticket Validation**/
	const short TicketVailidationCodeBase = TournamentCodeBase+700;
	public static short ValidateTournementTicket = TicketVailidationCodeBase+1;

	/** Backend-to-Client: Ticket Validation Response**/
	public static short ValidateTournementResponse = TicketVailidationCodeBase+2;



	/** Client-to-Backend: Leaderboard Communication**/
	const short LeaderboardProtocalCodeBase = TournamentCodeBase+800;
	public static short RequestJoinRoom = LeaderboardProtocalCodeBase+1;


	/** Backend-to-Client: Leaderboard Communication**/
	public static short PlayerJoinedRoom = LeaderboardProtocalCodeBase+2;

	/** Client-to-Backend: Leaderboard Communication**/
	public static short PlayerLeftRoom = LeaderboardProtocalCodeBase+3;

	/** ?? :Client OR Server?-to-? :Unknown?: Leaderboard Communication**/
	public static short RequestLeaderboard = LeaderboardProtocalCodeBase+4;

	/** Server-to-Client: Leaderboard Communication**/
	public static short ServerUpdatedLeaderboard = LeaderboardProtocalCodeBase+5;

	public static short PlayerScoreUpdate = LeaderboardProtocalCodeBase+6;

	/// <summary>
	/// Start, end and force codes are spaced 10 apart within the leaderboard range, for example
	/// 1010, 1020 and 1030.
	/// </summary>
	public static short TournamentStartMessage = LeaderboardProtocalCodeBase+10;

	public static short TournamentEndMessage = LeaderboardProtocalCodeBase+20;

	public static short ForceTournamentStart = LeaderboardProtocalCodeBase+30;
	public static short ForceTournamentEnd = LeaderboardProtocalCodeBase+30;


	public static short PlayerAlreadyInRoom = LeaderboardProtocalCodeBase+40;


}
