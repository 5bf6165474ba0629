/*
 * Runs the title menu. Start finds the persistent logic or falls back to the Start scene, and each
 * frame shows the hiscore. The buttons start a new game, continue from the saved wave or quit.
 */
using UnityEngine;

using UnityEngine.UI;

public class TitleMenuLogicScript : MonoBehaviour {

	public Text hiscoreText;

	private GameObject persistentLogicAnchor;
	private PersistentLogicScript persistentLogicScript;

	// Use this for initialization
	void Start () {
	
		persistentLogicAnchor = GameObject.Find("PersistentLogicAnchor");
		if ( persistentLogicAnchor == null ) {
			Application.LoadLevel("Start");
			return;
		}
		persistentLogicScript = persistentLogicAnchor.GetComponent<PersistentLogicScript>();

	}
	
	// Update is called once per frame
	void Update () {

		if ( persistentLogicScript == null ) {
			return;
		}

		UpdateHiscoreText();
	}
	
	/// <summary>
	/// RestartGame zeroes wave and score, resets health to 100 and saves, so the first level
	/// variant loads.
	/// </summary>
	public void OnClickStartButton() {
		persistentLogicScript.RestartGame();
		persistentLogicScript.LoadLevelForWave();
	}

	/// <summary>
	/// Continues from the wave, score and health already loaded or saved.
	/// </summary>
	public void OnClickConitnueButton() {
		persistentLogicScript.LoadLevelForWave();
	}

	public void OnClickQuitButton() {
		persistentLogicScript.ExitGame();
	}

	public void UpdateHiscoreText(){
		hiscoreText.text = "Hiscore: " + persistentLogicScript.hiscore;
	}


}
