/*
 * Component with empty Start and Update, adding no behaviour of its own.
 */
using UnityEngine;
using Enemy;
using UnityEngine.SceneManagement;
public class Ninion : MonoBehaviour {
    void Start () {
	}
	
	void Update () {
	}
}
