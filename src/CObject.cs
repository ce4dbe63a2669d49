using UnityEngine;

/// <summary>
/// A scene object that IOManager keeps by id: what it is built from (a prefab, a 3D text style or an
/// experiment), and the GameObject built from it.
/// Release removes the GameObject and keeps the source, so the object can be built again.
/// </summary>
public class CObject
{
	private Transform prefab;
	private string json;
	private _JExperiment experiment;
	private string assetId;

	public int Id { get; private set; }
	public EnumObjectType ObjectType { get; private set; }
	public GameObject gameObject { get; private set; }

	public CObject(int id, Transform prefab, EnumObjectType objectType)
	{
		Id = id;
		ObjectType = objectType;
		this.prefab = prefab;
		Instantiate();
	}

	public CObject(int id, string json, EnumObjectType objectType)
	{
		Id = id;
		ObjectType = objectType;
		this.json = json;
		InstantiateWithJson();
	}

	public CObject(string assetId, int id, _JExperiment experiment, EnumObjectType objectType)
	{
		Id = id;
		ObjectType = objectType;
		this.assetId = assetId;
		this.experiment = experiment;
		InstantiateExperiment();
	}

	public void Instantiate()
	{
		Release();
		gameObject = (GameObject)Object.Instantiate(prefab.gameObject);
		gameObject.name = prefab.name;
	}

	/// <summary>
	/// Builds a 3D text from the style JSON, with its default text.
	/// </summary>
	public void InstantiateWithJson()
	{
		Release();
		string text = null;
		float fontSize = 0;
		gameObject = MakeTTF.Instance.GenerateTTF(json, ref text, ref fontSize);
	}

	/// <summary>
	/// An experiment is a root named by its asset, holding the prefabs of its first step.
	/// </summary>
	private void InstantiateExperiment()
	{
		Release();
		gameObject = new GameObject(assetId);
		if (experiment.steps == null || experiment.steps.Length < 1) {
			return;
		}
		foreach (string prefabName in experiment.steps[0].stepPrefabs) {
			GameObject prefab = AssetManager.GetExperimentAssets().GetPrefab(assetId, prefabName);
			if (prefab != null) {
				GameObject part = (GameObject)Object.Instantiate(prefab);
				part.name = prefab.name;
				part.transform.SetParent(gameObject.transform, false);
			}
		}
	}

	public void Release()
	{
		if (gameObject != null) {
			Object.Destroy(gameObject);
			gameObject = null;
		}
	}

	public void Destroy()
	{
		Release();
		prefab = null;
		json = null;
		experiment = null;
	}

	/// <summary>
	/// Allows if (obj) as a shorthand null check.
	/// </summary>
	public static implicit operator bool(CObject pObject)
	{
		return !(pObject == null);
	}
}
