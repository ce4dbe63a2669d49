// The experiment assembly the launcher stand-in ships (as a bundle made when it is built): its setup class shows that it ran by
// creating an object named after the experiment's JSON.
using System.Text.Json;
using UnityEngine;

namespace Experiments
{
	public class PendulumSetup
	{
		public void Setup(string extraJson)
		{
			string title = JsonDocument.Parse(extraJson).RootElement.GetProperty("title").GetString();
			new GameObject("Experiment: " + title);
		}
	}
}
