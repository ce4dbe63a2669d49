/*
 * Holds one instance of each asset catalog and gives static access to them through a lazily
 * created singleton component. That component is found in the scene or, failing that, created on a
 * new GameObject that survives scene loads. LoadAssets runs each catalog's loader as a coroutine
 * on that component, one after another. GetObjectInfo searches the text catalog and then the
 * object catalog for an id, and leaves the result in the static ObjectInfo.
 */
using System.Collections;
using UnityEngine;

public class AssetManager : MonoBehaviour {

	private static AssetManager _instance;
	private static GameObject m_container;

	private SoundAssets Sounds;
	private TextAssets Texts;
	private MaterialAssets Materials;
	private ObjectAssets Objects;
	private ExperimentAssets Experiments;
	private AnimationAssets Animations;
	private SkyboxAssets Skyboxes;

	public static CObjectInfo ObjectInfo;

	/// <summary>
	/// The catalogs are built when Unity creates the component, so they exist before any accessor
	/// returns them.
	/// </summary>
	private AssetManager() {
		Sounds = new SoundAssets();
		Texts = new TextAssets();
		Materials = new MaterialAssets();
		Objects = new ObjectAssets();
		Experiments = new ExperimentAssets();
		Animations = new AnimationAssets();
		Skyboxes = new SkyboxAssets();
	}

	public static AssetManager Instance {
		get {
			// An instance already in the scene is reused, and Initialize runs only for one created
			// here.
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(AssetManager)) as AssetManager;

				if (!_instance) {
					m_container = new GameObject("__AssetManager");
					_instance = m_container.AddComponent<AssetManager>();
					DontDestroyOnLoad(m_container);
					_instance.Initialize();
				}
			}
			return _instance;
		}
	}

	private void Initialize() {

	}

	public void OnApplicationQuit() {
		// Clearing _instance lets a later Instance access create a fresh manager instead of
		// returning a destroyed one.
		Destroy(_instance);
		_instance = null;
	}

	public static SoundAssets GetSoundAssets() {
		return Instance.Sounds;
	}

	public static TextAssets GetTextAssets() {
		return Instance.Texts;
	}

	public static MaterialAssets GetMaterialAssets() {
		return Instance.Materials;
	}

	public static ObjectAssets GetObjectAssets() {
		return Instance.Objects;
	}

	public static ExperimentAssets GetExperimentAssets() {
		return Instance.Experiments;
	}

	public static AnimationAssets GetAnimationAssets() {
		return Instance.Animations;
	}

	public static SkyboxAssets GetSkyboxAssets() {
		return Instance.Skyboxes;
	}

	public static IEnumerator LoadAssets() {

		Debug.Log ( "AssetManager.LoadAssets()" );

		// Each yield waits for that catalog to finish, so the catalogs load strictly in this
		// order.
		yield return Instance.StartCoroutine ( Instance.Sounds.LoadAssets() );
		yield return Instance.StartCoroutine ( Instance.Texts.LoadAssets() );
		yield return Instance.StartCoroutine ( Instance.Materials.LoadAssets() );
		yield return Instance.StartCoroutine ( Instance.Objects.LoadAssets() );
		yield return Instance.StartCoroutine ( Instance.Animations.LoadAssets() );
		yield return Instance.StartCoroutine ( Instance.Experiments.LoadAssets() );
		yield return Instance.StartCoroutine ( Instance.Skyboxes.LoadAssets() );
		yield return null;
	}

	public static IEnumerator GetObjectInfo ( string pId ) {
		CObjectInfo oi = null;
		// Cleared first so callers never read a previous search's result while this one runs.
		ObjectInfo = oi;

		yield return Instance.StartCoroutine ( Instance.Texts.FindObject ( pId ) );
		oi = Instance.Texts.ObjectInfo;
		// Objects is searched only when Texts found nothing, so an id present in both resolves to
		// the text entry.
		if ( oi == null ) {
			yield return Instance.StartCoroutine ( Instance.Objects.FindObject ( pId ) );
			oi = Instance.Objects.ObjectInfo;
		}

		ObjectInfo = oi;

		// Callers can also read the static ObjectInfo after the coroutine completes. It is null
		// when neither catalog matched.
		yield return ObjectInfo;
	}

}

public class CObjectInfo {
	
	public object _object;
	public EnumObjectType _type;
	
	public CObjectInfo ( object pObject, EnumObjectType pObjectType ) {
		_object = pObject;
		_type = pObjectType;
	}
	
	/// <summary>
	/// Lets a CObjectInfo be tested as a condition; it is true for any non-null reference.
	/// </summary>
	public static implicit operator bool ( CObjectInfo pObjectInfo ) {
		return !(pObjectInfo == null);
	}
	
}
