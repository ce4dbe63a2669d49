/*
 * Defines the JSON shape of an experiment for JsonFx; with JsonOptIn, only members tagged
 * JsonMember are read or written. An experiment holds a title, a type, optional audio, three
 * camera fly paths, a camera pose, steps with their prefab names, and thumbnails. Fly data holds
 * look and move paths as x/y/z points, plus timed fly steps.
 */
using JsonFx.Json;
using UnityEngine;

[JsonOptIn]
public class _JExperiment
{
    [JsonMember]
    public string experimentTitle = null;
    [JsonMember]
    public int experimentType = 0;
    [JsonMember]
    public bool audiopresent = false;
    [JsonMember]
    public string audioclip;

	[JsonMember]
    public _JFlyData cam1flydata;

	[JsonMember]
    public _JFlyData cam2flydata;

	[JsonMember]
    public _JFlyData cam3flydata;

	[JsonMember]
    public Vector3 camposition;

	[JsonMember]
    public Vector3 camrotation;

	[JsonMember]
    public _JStep[] steps;
     
	[JsonMember]
    public _JThumb[] thumbs;

	/// <summary>
	/// Writes the title, then one line per step; each prefab name follows on that line with a dash,
	/// e.g. "Step: A-p1-p2". It throws if steps, or a step's stepPrefabs, is null.
	/// </summary>
	public override string ToString()
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder();

		builder.AppendLine("Title: " + experimentTitle);
		foreach(_JStep step in steps)
		{
			builder.AppendLine("Step: " + step.stepName);
			foreach(var prefab in step.stepPrefabs)
			{
				builder.AppendFormat("-{0}", prefab);	
			}
			builder.AppendLine();
			
		}
		return builder.ToString();
	}
   
}

[JsonOptIn]
public class _JStep
{
    [JsonMember]
    public string stepName = null;
	[JsonMember]
	public string[] stepPrefabs;
}

[JsonOptIn]
public class _JThumb
{
    [JsonMember]
    public string texture = null;
    [JsonMember]
    public string prefab = null;
    
	[JsonMember]
    public Vector3 position;

	[JsonMember]
    public Vector3 camerapos;
}

[JsonOptIn]
public class _JFlyData
{
    [JsonMember]
    public _JXYZ[] lookpath;

    [JsonMember]
    public _JXYZ[] movepath;

    [JsonMember]
    public _JFlyStep[] flysteps;
}

[JsonOptIn]
public class _JXYZ
{
    [JsonMember]
    public float x;

    [JsonMember]
    public float y;

    [JsonMember]
    public float z;
}

[JsonOptIn]
public class _JFlyStep
{
    [JsonMember]
    public float percentage;
    [JsonMember]
    public float duration;
    [JsonMember]
    public float waitseconds;
}
