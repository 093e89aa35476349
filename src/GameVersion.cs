using UnityEngine;
using Assets.Scripts;

public class GameVersion : MonoBehaviour {

    public UILabel gameVersionLabel;

	// Use this for initialization
	void Start () 
    {
        // Shows the localized prefix followed by the build version, for example "Version 1.2".
        gameVersionLabel.text = Localization.Get(Constants.LOCALIZE_VERSION) + " " + Application.version;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
