/*
 * Runs the main menu. Start either restores the saved level-list scroll position and hides the
 * chain holders, or hides the level canvas. Mouse clicks are raycast into 2D colliders, and the
 * "Play Button" reveals the canvas. LevelClick and MenuPos write static General fields that
 * outlive the scene, so the scroll position comes back on the next menu load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Carpet{
	public class MenuUI : MonoBehaviour {

		GameObject canvas;

		void Start () {
			canvas = GameObject.Find ("Canvas");
			// (-1, 0) marks that no position was saved, so the canvas stays hidden until Play is
			// tapped.
			if (General.scroolPos != new Vector2 (-1, 0)) {
				GameObject.FindGameObjectWithTag ("Canvas").GetComponentInChildren<ScrollRect> ().horizontalNormalizedPosition = General.scroolPos.x;
                GameObject.Find("Chains Holder").SetActive(false);
                GameObject.Find("Chains Holder (1)").SetActive(false);
                GameObject.Find("Chains Holder (2)").SetActive(false);
			} else {
				canvas.SetActive (false);
			}
		}
		
		void Update () {

			if (Input.GetKeyDown (KeyCode.Escape)) {
				Application.Quit();
			}

			if(Input.GetMouseButtonDown (0)){
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					RaycastHit2D hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity);
                if (hit.collider != null) {
					switch (hit.collider.name) {
					case "Play Button":
						// Once the level canvas shows, the chains are already hidden.
						if (canvas.activeSelf)
							break;
						canvas.SetActive (true);
                        GameObject.Find("Chains Holder").SetActive(false);
                        GameObject.Find("Chains Holder (1)").SetActive(false);
                        GameObject.Find("Chains Holder (2)").SetActive(false);
                        break;
					case "Setting Button":
						break;
					case "Market Button":
						break;
					default:
						break;
					}
				}
			}
		}

		public void LevelClick(string index){
			// For example, LevelClick("3") stores "Level3", then the Loading scene takes over.
			General.nextLvlName = "Level"+index;
			SceneManager.LoadScene("Loading");
		}

		public void MenuPos(Vector2 s){
			General.scroolPos = s;
		}
	}
}
