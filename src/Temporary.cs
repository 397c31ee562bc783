/// <summary>
/// Per-run data that is never saved.
/// </summary>
public class Temporary {
	public int gamesPlayed;
}
