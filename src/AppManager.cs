/*
 * Switches the scene between the main app and an analysis view. Init finds the root objects by
 * scene path when they are not assigned and caches their components. OnAnalyze hides the app,
 * shows the analysis root and lights, and hands a Transform to CAnalyze; OnFinishedAnalyze undoes
 * those steps. The static Instance is set in the constructor so other code can reach these
 * methods.
 */
using UnityEngine;

public class AppManager : MonoBehaviour {

	public static AppManager	Instance;

	public GameObject			app;
	public GameObject			app_analyze;
	public GameObject			maincam;
	public GameObject			appLights;

	public GUIController		comp_GUIController;
	public MakeTTF				comp_MakeTTF;
	public OrderManager			comp_OrderManager;
	public CCharController		comp_CCharController;
	public MouseWatch			comp_MouseWatch;
	public CAnalyze				comp_CAnalyze;

	public TBDragOrbit			camcomp_TBDragOrdbit;
	public CCamController		camcomp_CCamController;

	bool						inited;

	/// <summary>
	/// Each constructed instance overwrites Instance, so the last one created wins.
	/// </summary>
	AppManager () {
		Instance = this;
	}

	void Start () {
		Init ();
	}

	void Init () {
		if ( app == null )
			app = GameObject.Find ("/App");
		if ( app_analyze == null )
			app_analyze = GameObject.Find ("/AppAnalyze");
		if ( maincam == null )
			maincam = GameObject.Find ("/Main Camera");

		if ( app != null ) {
			comp_GUIController = app.GetComponent < GUIController > ();
			comp_MakeTTF = app.GetComponent < MakeTTF > ();
			comp_OrderManager = app.GetComponent < OrderManager > ();
			comp_CCharController = app.GetComponent < CCharController > ();
			comp_MouseWatch = app.GetComponent < MouseWatch > ();
		}

		if ( app_analyze != null ) {
			comp_CAnalyze = app_analyze.GetComponent < CAnalyze > ();
		}

		if ( maincam ) {
			camcomp_TBDragOrdbit = maincam.GetComponent < TBDragOrbit > ();
			camcomp_CCamController = maincam.GetComponent < CCamController > ();
		}

		// inited is true only when every reference resolved. Only then is the analysis root
		// deactivated, so a missing part leaves it active.
		inited = ( comp_GUIController != null ) &&
				( comp_MakeTTF != null ) &&
				( comp_OrderManager != null ) &&
				( comp_CCharController != null ) &&
				( comp_MouseWatch != null ) &&
				( comp_CAnalyze != null ) &&
				( camcomp_TBDragOrdbit != null ) &&
				( camcomp_CCamController != null ) &&
				( app != null ) &&
				( app_analyze != null );

		if ( inited ) {
			app_analyze.SetActive ( false );
		}

	}

	public void OnAnalyze ( object o ) {

		CAnalyze an = app_analyze.GetComponent < CAnalyze > ();

		// Ignores the call while an analysis is running, so repeated triggers don't restart it.
		if ( an.analyzing )
			return;

		Debug.Log ( "AppManager.OnAnalyze ()" );

		// The argument must be a Transform; any other type makes this cast throw.
		Transform t = ( Transform ) o;

		// Camera controls are switched off so orbit input can't move the camera during analysis.
		// OnFinishedAnalyze turns them back on in reverse order.
		camcomp_TBDragOrdbit.enabled = false;
		camcomp_CCamController.enabled = false;

		app.SetActive ( false );
		app_analyze.SetActive ( true );
		appLights.SetActive ( true );

		an.OnAnalyze ( t );

	}

	public void OnFinishedAnalyze () {
		Debug.Log ( "AppManager.OnFinishedAnalyze ()" );

		appLights.SetActive ( false );
		app_analyze.SetActive ( false );
		app.SetActive ( true );

		camcomp_TBDragOrdbit.enabled = true;
		camcomp_CCamController.enabled = true;

	}

}
