/*
 * Button handlers that only log a word through Debug.Log.
 */
using UnityEngine;

public class OnClickButton : MonoBehaviour
{
    public void OnClickShower ()
    {
        Debug.Log("shower");
    }

    public void OnClickDonut()
    {
        Debug.Log ("donuts");
    }
}
