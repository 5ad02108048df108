/*
 * Skips the menu on start: it collapses HelpAbout and switches straight to the "level-coc" level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BypassMenu : MonoBehaviour {
    public HelpAbout helpAbout;
    public Levels levels;
	void Start () {

        helpAbout.setExpanded(false);
        levels.switchToLevel("level-coc");
	}
	
	void Update () {
        
    }
}
