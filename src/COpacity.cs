/*
 * Restores the original materials of objects that were made see-through, either one tapped object
 * at a time or all at once. The originals are kept in CStore.MaterialData keyed by GameObject.
 * With activity tweens enabled, the alpha of the current materials fades to 1 over 0.1 seconds and
 * OnOpacityComplete then swaps the originals back; otherwise MakeOpaqueImmediate swaps them at
 * once. The tap listener exists only while the component is enabled, and CMainController enables
 * it only in OPAQUE mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class COpacity : MonoBehaviour {

    private GameObject target;
    void OnEnable()
    {
        FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
    }

    /// <summary>
    /// Only finger 0 counts, and nothing happens in drawing mode. In laser mode a miss keeps the
    /// previous target, while a screen-point miss sets it to null; either way no object is changed.
    /// </summary>
    void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos)
    {
        if (GUIController.Instance.IsInDrawingMode)
        {
            return;
        }

        if (fingerIndex != 0) {
            return;
        }

        if (GUIController.Instance.mainController.toggle_ovr) {
            GameObject tmp_target = CTools.GetLaserHitObject ();
            if (tmp_target != null) {
                target = tmp_target;
                MakeOpaque (target);
            }
        } else {
            target = CTools.GetHitObject(fingerPos);
            if (target != null) {
                MakeOpaque (target);
            }
        }
    }

    /// <summary>
    /// Adds the Animation component or the clip on demand, then queues the clip behind one that is
    /// already playing.
    /// </summary>
    void PlayAnimation(GameObject target, string animname)
    {
        if (target.animation == null) {
            PrepareAnimation (target, animname);
        }
        if (target.animation.GetClip(animname) == null) {
            PrepareAnimation (target, animname);
        }
        if (target.animation.isPlaying)
        {
            target.animation.PlayQueued(animname);
        }
        else
        {
            target.animation.Play(animname);
        }
    }

    void PrepareAnimation(GameObject target, string animname)
    {
        if (target.animation == null)
        {
            target.AddComponent<Animation>();
        }
        if (target.animation.GetClip(animname) == null)
        {
            target.animation.AddClip(GUIController.Instance.GetAnimationClipNamed(animname), animname);
        }
        target.animation.playAutomatically = false;
    }

    void MakeOpaque(GameObject target)
    {
        if (!CStore.MaterialData.ContainsKey(target)) return; // never made see-through: nothing to give back
        if (CTools.ActivityTweensEnabled())
        {
            try {
                // The tween runs on target and calls onupdate with the interpolated alpha, which
                // is written to each material. On completion it calls OnOpacityComplete on this
                // component's GameObject, passing target.
                iTween.ValueTo(target, iTween.Hash("from", target.renderer.material.color.a, "to", 1.0f, "time", 0.1f, "onupdate", (Action<object>)((newVal) =>
                {
                    foreach (Material m in target.renderer.materials) {
                        Color c = m.color;
                        c.a = (float)newVal;
                        m.color = c;
                    }
                }), "oncomplete", "OnOpacityComplete", "oncompletetarget", gameObject, "oncompleteparams", target));

                PlayAnimation(target, "twistAnim_03");

            } catch (Exception e) {
                Debug.LogError (e);
            }

        } else
        {
            MakeOpaqueImmediate(target);
		}
	}

    void MakeOpaqueImmediate(GameObject target) 
	{
		// Destroys the material instances currently on the renderer before putting the stored
		// originals back, then drops the entry so the object counts as opaque again.
		Material[] defaultMaterials = (Material[])CStore.MaterialData [target];
		Material[] currentMaterials = target.renderer.materials;
		for(int i=0; i<currentMaterials.Length; i++) {
			Destroy (currentMaterials[i]);
			currentMaterials[i] = null;
		}
		target.renderer.materials = defaultMaterials;
		CStore.MaterialData.Remove (target);
	}

    public void MakeAllOpaque()
    {
        // Keys are copied first because the swap removes entries from CStore.MaterialData, which
        // would break an enumeration of its Keys. With tweens, an entry goes away only when its
        // fade completes.
        List<GameObject> objects = new List<GameObject>();
        foreach (GameObject t in CStore.MaterialData.Keys)
        {
            objects.Add(t);
        }
        foreach(GameObject t in objects)
        {
            if (CTools.ActivityTweensEnabled())
            {
                MakeOpaque(t);
            }
            else
            {
                MakeOpaqueImmediate(t);
            }
        }
    }

	void OnOpacityComplete(GameObject target) 
	{
        Material[] defaultMaterials = (Material[])CStore.MaterialData[target];
        Material[] currentMaterials = target.renderer.materials;
        for (int i = 0; i < currentMaterials.Length; i++)
        {
            Destroy(currentMaterials[i]);
            currentMaterials[i] = null;
        }
        target.renderer.materials = defaultMaterials;
		
		CStore.MaterialData.Remove (target);
	}

    void OnOpacityUpdate(GameObject target, float val)
    {
        foreach (Material m in target.renderer.materials)
        {
            Color c = m.color;
            c.a = val;
            m.color = c;
        }
    }

}
