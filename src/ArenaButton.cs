/*
 * Opens the arena prefab by instantiating it under the object tagged Canvas, keeping its local
 * layout.
 */
using UnityEngine;

public class ArenaButton : MonoBehaviour
{

    public GameObject arena;

    public void Click() {
        GameObject i =  Instantiate(arena) as GameObject;
        i.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
    }

}
