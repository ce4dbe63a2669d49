/*
 * Shows or hides a busy overlay by toggling busyCam and setting the statusMsg text; each coroutine
 * applies its change and then yields once. Instance is set when the component is constructed.
 */
using UnityEngine;
using System.Collections;

public class BusyManager : MonoBehaviour
{
    public static BusyManager Instance = null;

    public GameObject busyCam;
    public TTFText statusMsg;

    private BusyManager()
    {
        Instance = this;
    }


    public static IEnumerator ShowBusy()
    {
        Instance.statusMsg.Text = "Please wait...";
        Instance.busyCam.SetActive(true);
        yield return null;
    }

    public static IEnumerator ShowBusy(string pStatusMsg)
    {
        Instance.statusMsg.Text = pStatusMsg;
        Instance.busyCam.SetActive(true);
        yield return null;
    }


    public static IEnumerator HideBusy()
    {
        Instance.busyCam.SetActive(false);
        yield return null;
    }
}
