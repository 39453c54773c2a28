/// <summary>
/// Settings carried into the level from the menu; GameType 1 finds six balls, 2 is endless.
/// </summary>
public class StaticParameters {
	public static int GameType = 1;
}
