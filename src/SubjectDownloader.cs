/*
 * Reads Subjects.json from the subjects base path and passes its bytes through
 * Kootneethi.IftahAlaan to get JSON text, which is deserialized into the subject list. It then
 * fills subjectsNames in the same order and turns each subject's path into a full path with
 * forward slashes. Failures are logged and rethrown.
 */
using JsonFx.Json;
using System;
using UnityEngine;

[JsonOptIn]
public class _JSubjects
{
	[JsonMember]
	public _JSubject[] Subjects;
}
[JsonOptIn]
public class _JSubject
{
	[JsonMember]
	public string name;

	[JsonMember]
	public string path;
}

public class SubjectsDownloader
{
	private string subjectPath;

	public string[] subjectsNames;

	public _JSubjects subjects;

	public void LoadSubjects()
	{
		string subjectsFile = GUIController.Instance.SUBJECTS_BASEPATH + "Subjects.json";
		Debug.Log("Subjects path: " + subjectsFile);
		try
		{
			byte[] bytes = System.IO.File.ReadAllBytes(subjectsFile);
			string json = Kootneethi.IftahAlaan(bytes);
			this.subjects = JsonReader.Deserialize<_JSubjects>(json);
			this.subjectsNames = new string[this.subjects.Subjects.Length];
			for (int i = 0; i < this.subjects.Subjects.Length; i++)
			{
				_JSubject subject = this.subjects.Subjects[i];
				this.subjectsNames[i] = subject.name;
				string fullPath = GUIController.Instance.SUBJECTS_BASEPATH + subject.path;
				// Example: base "C:/app/" and path "maths\ch1" become "C:/app/maths/ch1".
				fullPath = fullPath.Replace("\\", "/");
				subject.path = fullPath;
			}
			Debug.Log("!!! LoadSubjects() completed...");
		}
		catch (Exception ex)
		{
			Debug.LogError("!!! LoadSubjects() failed...(" + ex.Message + ")");
			throw ex;
		}
	}
}
