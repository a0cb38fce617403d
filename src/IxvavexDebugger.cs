/*
 * Singleton that sends string messages to Unity's console via Debug.Log.
 */
using UnityEngine;

public class IxvavexDebugger : Singleton<IxvavexDebugger>
{
	public void Log(string s)
	{
		Debug.Log (s);
	}

    public void Log(char s)
    {
       
    }
	
}
