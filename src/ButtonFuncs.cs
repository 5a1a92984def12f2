/*
 * Scene-switching button handlers, plus a highscore reset that overwrites the save file with a
 * zero and updates the on-screen label if one exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;

public class ButtonFuncs : MonoBehaviour {

	public void OnClick() {
		Debug.Log("Button Clicked!"); 
		SceneManager.LoadScene(1);
	}
	
	public void OpenScene(int scene) {
		SceneManager.LoadScene(scene);
	}

	public void OpenScene(string scene) {
		SceneManager.LoadScene(scene);
	}
    
    public void OpenSettings() {
		SceneManager.LoadScene("Settings");
	}

	public void ResetScores() {
		int highscore = 0;
		Debug.Log("Score Reset Pressed");
        // FileMode.Create truncates an existing file, leaving only one zero Int32, which
        // GameManager.Load then reads back as highscore 0.
        FileStream fileStream = File.Open(Application.persistentDataPath + "/GameData.dat",FileMode.Create);
        BinaryWriter writer = new BinaryWriter(fileStream);
		writer.Write(highscore);
		writer.Flush();
		fileStream.Close();
		Debug.Log("Save has occured");

		if (GameObject.Find("HighscoreText") != null) {
			Debug.Log("ResetText Found");
			GameObject.Find("HighscoreText").GetComponent<Text>().text = "Highscore Reset";
		}
	}
}
