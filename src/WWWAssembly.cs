/*
 * Data holder pairing a URL with a loaded Assembly, a setup class name and extra JSON; URL and
 * Assembly are fixed at construction.
 */
using UnityEngine;
using System.Reflection; 

public class WWWAssembly {

	private string m_URL = null;

	private Assembly m_Assembly = null;
	private string m_ExtraJson = null;

	private string m_SetupClass = null;


	public WWWAssembly(string url, Assembly assembly, string setupclass, string extrajson){
		m_URL = url; 
		m_Assembly = assembly;
		m_SetupClass = setupclass; 
		m_ExtraJson = extrajson; 

		// assembly must not be null, since its FullName is read for this log line.
		Debug.LogError ("----new WWWAssembly ("+url+", "+assembly.FullName+", "+setupclass+", "+extrajson+");"); 
	}

	public string URL{ get { return m_URL; } }

	public Assembly Assembly{ get { return m_Assembly; } }

    public string ExtraJson { get { return m_ExtraJson; } set { m_ExtraJson = value; } }

	public string SetupClass { get { return m_SetupClass; } set { m_SetupClass = value; } }


}
