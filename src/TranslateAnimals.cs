/*
 * Moves an animal along its local z axis with iTween and turns it back once it leaves the camera
 * view. PlayTranslate picks a target of z = 1000 or -1000 from the current y rotation and starts
 * the TranslateAnimal coroutine, which stops running tweens, waits 0.2 s and then tweens at the
 * stored speed. Update reads ViewStatus.isVisible: while the animal is visible isRotated is
 * cleared; once it is unseen at nonzero z it is rotated and sent toward the opposite end, once
 * until isRotated is cleared again by visibility or by a finished tween.
 */
using UnityEngine;
using System.Collections;

public class TranslateAnimals : MonoBehaviour {

	ViewStatus vs; 
	private string currentAction = string.Empty;

	/// <summary>
	/// Starts true, so Update turns nothing until the animal has been seen once or a tween has
	/// finished.
	/// </summary>
	bool isRotated = true; 
	private float translateSpeed; 

	private bool isFirstTime = false; 

	// Use this for initialization
	void Start () {

		vs = GetComponent<ViewStatus> (); 
	
	}

	void Update ()
	{
		if(vs.isVisible==false)  // If walking or running, before your eyes, then dont TranslateAnimals
		{
			Vector3 tempVec = gameObject.transform.localPosition; 
			if(tempVec.z>0)
			{
				if(isRotated==false)
				{
					isRotated = true; 
					gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
					StartCoroutine(TranslateAnimal(-1000, translateSpeed));
					Debug.Log("move to Right"); 
				}
			}
		}
		if(vs.isVisible==false)  // If walking or running, before your eyes, then dont TranslateAnimals
		{
			Vector3 tempVec = gameObject.transform.localPosition; 
			if(tempVec.z<0)
			{
				if(isRotated==false)
				{
					isRotated = true; 
					gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0,gameObject.transform.localRotation.eulerAngles.y+180,0));
					StartCoroutine(TranslateAnimal(1000,translateSpeed));

				}
			}
		}

		if(vs.isVisible==true)
		{
			isRotated = false; 
		}
	}



	public void PlayTranslate(string action, float speed)
	{
		translateSpeed = speed; 
		currentAction = action; 

		iTween.Stop(gameObject); // Stop any possible Tweens of this animal,

		if(isFirstTime ==false)
		{
			isFirstTime = true;

			Vector3 myvec = transform.localPosition;
			// On the first call the animal is placed at z = 50, so with a y rotation of 0 a walk
			// or run heads to z = -1000.
			myvec.z = 50;  
			transform.localPosition = myvec; 
		}


		if(currentAction=="walk")
		{

			Quaternion myrotation = transform.localRotation;
			Vector3 myrotationz = myrotation.eulerAngles; 

			if( myrotationz.y>0 ) // If walking right
			{
				StartCoroutine(TranslateAnimal(1000, translateSpeed));

			}else 	// If walking left
			{
				StartCoroutine(TranslateAnimal(-1000, translateSpeed));
			}
		}else if(currentAction=="run")
		{
			if(transform.localRotation.eulerAngles.y>0) // If running right
			{
				StartCoroutine(TranslateAnimal(1000, translateSpeed));
			}else // If running left
			{
				StartCoroutine(TranslateAnimal(-1000, translateSpeed));
			}
		}
	}


	public void StopTranslation()
	{
		iTween.Stop (gameObject); // Stop any possible Tweens of this animal,
	}

	IEnumerator TranslateAnimal (float zValue, float speed) 
	{
		StopTranslation (); 
		yield return new WaitForSeconds(0.2f);
		iTween.MoveTo(this.gameObject, iTween.Hash("z",zValue,"islocal",true,"easeType","linear","speed",speed,"oncomplete","TranslateAnimationFinished","oncompletetarget",this.gameObject));
	}

	void TranslateAnimationFinished()
	{
		Debug.Log ("animationfinished"); 
		isRotated = false; 
	}
}
