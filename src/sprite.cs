/*
 * Each frame, mirrors flip into the first SpriteRenderer below it and walkin into the first
 * bounce's enabled flag.
 */
using UnityEngine;

public class sprite : MonoBehaviour {
    [HideInInspector]
    public bool flip;
    [HideInInspector]
    public bool walkin;
    SpriteRenderer spr;
    bounce hop;

    void Start() {
        spr = GetComponentInChildren<SpriteRenderer>();
        hop = GetComponentInChildren<bounce>();
    }

    void Update() {
        spr.flipX = flip;
        hop.enabled = walkin;
    }
}
