/// <summary>
/// The match controller of a scene (SurvivalController or MissionController). IsOver is raised once
/// the match is won or lost.
/// </summary>
public interface IController
{
	bool IsOver { get; set; }
}
