/*
 * Declares a component with no behavior.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseButton : MonoBehaviour {


    public PauseButton() {

    }

}
