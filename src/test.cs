/*
 * Fades the renderer's material green in and out. Alpha moves by half a unit per second, so each
 * fade in or fade out takes about two seconds.
 */
using UnityEngine;
public class test : MonoBehaviour {
    
    private Material _mat;
 
    private float _alpha ;
 
    private bool _isFadeIn  =true;
 
	void Start () {
        // Reading material gives this renderer its own copy, so the fade leaves other objects that
        // share the material unchanged.
        _mat = GetComponent<Renderer>().material;
        _mat.color = new Color(0, 1, 0, _alpha);
    }
 
	void Update () {
            _alpha += (_isFadeIn  ? 1 : -1 ) * Time.deltaTime / 2;
        _mat.color = new Color(0, 1, 0, _alpha);
            if (_alpha > 1) {
                _isFadeIn  = false ;
            }
            if (_alpha < 0) {
                _isFadeIn  = true ;
            }
    }
}
