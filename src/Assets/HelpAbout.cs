/*
 * Drives the in-game menu, which is either a corner button or a full-screen panel showing one
 * subscreen, and pauses gameplay objects while that panel is open. setMenu maps a name to a
 * Subscreens value, and updateMenuState shows only that panel. Update polls expanded each frame to
 * swap the corner and the panel and to turn the pauseables off while expanded.
 * switchToLevelAndPlay chains a level switch, a collapse to the main screen and a delayed rider
 * reset.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class HelpAbout : MonoBehaviour {
    public enum Subscreens
    {
        main = 1,
        options,
        help,
        credits,
        levelSelect
    };

    public GameObject corner;               //window never opened
    public GameObject fullScreen;           //help window is open
    public bool expanded = true;
    public Subscreens currentScreen = Subscreens.main;
    public GameObject mainMenu, helpMenu, credits, levelSelect;
    public GameObject[] pauseables;
    Subscreens subscreen = Subscreens.main;

    static Dictionary<string, int> l;

	// Use this for initialization
	void Awake () {

        setMenu("main");
	}
	
	// Update is called once per frame
	void Update () {
	    if (expanded)
        {
            corner.SetActive(false);
            fullScreen.SetActive(true);
        }
        else
        {
            corner.SetActive(true);
            fullScreen.SetActive(false);
        }
        // pauseables[0] stands for the whole array: the set is toggled only when its active state
        // disagrees with expanded, so the array needs at least one element.
        if (expanded && pauseables[0].activeInHierarchy)
        {
            setActive(false);
        } else if (!expanded && !pauseables[0].activeInHierarchy)
        {
            setActive(true);
        }
	}
    public void setMenu(string value)
    {
        // Unknown names fall through to main via default, and "controls" selects the help screen.
        // "options" sets a value that updateMenuState has no panel for, so every panel ends up
        // hidden.
        switch (value)
        {
            case "options":
                currentScreen = Subscreens.options;
                break;
            case "main":
            default:
                currentScreen = Subscreens.main;
                break;
            case "controls":
                currentScreen = Subscreens.help;
                break;
            case "credits":
                currentScreen = Subscreens.credits;
                break;
            case "levelSelect":
                currentScreen = Subscreens.levelSelect;
                break;
        }
        
        updateMenuState();
    }


    public void switchToLevelAndPlay(string prefabName)
    {
        GetComponent<Levels>().switchToLevel(prefabName);

        setExpanded(false);
        setMenu("main");
       
        // The coroutine is started by its method name. The reset waits for the next fixed update
        // instead of running in the same frame as the level switch.
        StartCoroutine("resetRiderOnNextFrame", "changed level");
    }

    IEnumerator resetRiderOnNextFrame(string reason)
    {
        yield return new WaitForFixedUpdate();
        GameObject.Find("Player").BroadcastMessage("reset", reason, SendMessageOptions.DontRequireReceiver);
    }
    public void setExpanded(bool value)
    {
        expanded = value;
    }

    void setActive(bool value)
    {
        foreach (GameObject o in pauseables)
        {
            o.SetActive(value);
        }
    }

    void updateMenuState()
    {

        GameObject[] screens = {mainMenu, helpMenu, credits, levelSelect };
        foreach (GameObject screen in screens)
        {
            screen.SetActive(false);

        }
        switch (currentScreen)
        {
            case Subscreens.main:
                mainMenu.SetActive(true);
                break;
            case Subscreens.help:
                helpMenu.SetActive(true);
                break;
            case Subscreens.credits:
                credits.SetActive(true);
                break;
            case Subscreens.levelSelect:
                levelSelect.SetActive(true);
                break;
            
        }
    }
}
