/// <summary>
/// Wins and losses of one mission, kept in the player's saved state.
/// </summary>
public class RankData {
	public int winTimes;
	public int lossTimes;
}
