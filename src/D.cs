/*
 * Log and Error take a message and discard it unused.
 */
using UnityEngine;

[System.Serializable]
public class D : MonoBehaviour {

    public static void Log(string s)
    {
    }

    public static void Error(string s)
    {
    }
}
