/*
 * Holds twenty tag name strings as constants so every use shares one exact, case-sensitive
 * spelling.
 */
using UnityEngine;

public class Tags
{
	public const string gameController = "GameController";

	public const string umpire = "Umpire";

	public const string lane = "Lane";

	public const string gutters = "Gutters";

	public const string boards = "Boards";

	public const string pin = "Pin";

	public const string ball = "Ball";

	public const string firstPersonCamera = "FirstPersonCamera";

	public const string blisterPack = "BlisterPack";

	public const string mc = "MC";

	public const string newBadge = "NewBadge";

	public const string carouselController = "CarouselController";

	public const string tournamentController = "TournamentController";

    /// <summary>
    /// From here on the values contain spaces, unlike those above, so they must be copied exactly
    /// wherever they are matched.
    /// </summary>
    public const string actionReplayController = "Action Replay Controller";

    public const string pinSetter = "Pin Setter";

    public const string dummyPin = "Dummy Pin";

    public const string pinLayoutIndicator = "Pin Layout Indicator";

    public const string frameNumber = "Frame Number";

    public const string totalPins = "Total Pins";

    public const string cameraDirector = "Camera Director";
}
