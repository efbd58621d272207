/*
 * Waits 1.5 seconds after start, then loads the scene named game1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class launcher : MonoBehaviour{

    IEnumerator Start(){
        yield return new WaitForSeconds(1.5f);

        SceneManager.LoadScene("game1");
    }
}
