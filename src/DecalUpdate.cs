/*
 * Turns the attached EasyDecal's Baked flag off when the object starts, then back on 0.2 seconds
 * later through a coroutine Start.
 */
using UnityEngine;
using System.Collections;
using ch.sycoforge.Decal;

public class DecalUpdate : MonoBehaviour {
    public EasyDecal MyDical;
    // Use this for initialization
    IEnumerator Start () {
        MyDical = this.gameObject.GetComponent<EasyDecal>();
        MyDical.Baked = false;
        yield return new WaitForSeconds(0.2f);
        MyDical.Baked = true;
    }
    
}
