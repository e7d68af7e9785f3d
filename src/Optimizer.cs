/*
 * Distance culling for objects tagged gtag, gathered once in Start, so only objects active at that
 * moment are found. Each frame it checks up to steps objects in round-robin order. Active objects
 * at or beyond sqrDist, a squared distance from this transform, are deactivated, and inactive ones
 * within it are reactivated.
 */
using UnityEngine;

public class Optimizer : MonoBehaviour
{
    public bool on;
    public float sqrDist;
    public int steps;
    public string gtag;

    private int x;
    private GameObject[] g;
    private Transform[] trg;
    private Vector3 vdist;
    private Transform tr;

    void Start()
    {
        tr = transform;
        g = GameObject.FindGameObjectsWithTag(gtag);
        trg = new Transform[g.Length];
        
        for (var i = 0; i < g.Length; i++) {
            trg[i] = g[i].transform;
        }
        
        Debug.Log("<color=red>LOD OBJS = " + g.Length + "</color>");
    }

    void Update()
    {
        if (on && g.Length > 0) {
            // x carries over between frames and is advanced before use; with 100 objects and steps
            // 10, a full sweep takes 10 frames.
            for (var i = 1; i <= steps; i++) {
                x++;
                if (x >= g.Length) {
                    x = 0;
                }

                // Entries destroyed since Start compare equal to null and are skipped.
                if (g[x] != null) {
                    vdist = trg[x].position - tr.position;
                    if (g[x].activeSelf) {
                        if (vdist.sqrMagnitude >= sqrDist) {
                            g[x].SetActive(false);
                        }
                    } else { 
                        if (vdist.sqrMagnitude <= sqrDist) {
                            g[x].SetActive(true);
                        }
                }
                }
            }
        }
    }
}
