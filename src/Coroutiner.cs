/*
 * Instance returns the Coroutiner whose constructor ran most recently.
 */
using UnityEngine;

public class Coroutiner : MonoBehaviour {
	private static Coroutiner _instance;
	private Coroutiner(){
		_instance = this;
	}
	public static Coroutiner Instance{
		get{ return _instance;}
	}
}
