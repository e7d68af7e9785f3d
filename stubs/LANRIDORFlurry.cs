// Stand-in for the analytics wrapper (LANRIDORFlurry): each event is printed and kept in memory,
// and nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
    public List<string> events = new List<string>();

    public void pSetEventStr(string name)
    {
        events.Add(name);
        Debug.Log("Analytics: " + name);
    }

    public void pSetEventKeyVal(string name, string value)
    {
        events.Add(name + "=" + value);
        Debug.Log("Analytics: " + name + " = " + value);
    }
}
