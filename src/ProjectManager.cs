using System.Collections.Generic;

/// <summary>
/// The project open in the viewer: its steps, the first item of the first step being the model shown.
/// </summary>
public class CProject
{
	public CProject()
	{
		StepList = new List<CStep>();
	}

	public List<CStep> StepList { get; set; }
}

public static class ProjectManager
{
	public static CProject CurrentProject { get; set; }
}
