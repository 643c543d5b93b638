/*
 * On start, loads GameScene additively, keeping the already loaded scene's objects.
 */
using UnityEngine;

public class LoadGame : MonoBehaviour {

    void Start ( ) {
        Application.LoadLevelAdditive( "GameScene" );
    }
 
}
