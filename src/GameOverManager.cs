/*
 * Fires the animator's GameOver trigger every frame while the linked manager reports game over.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class GameOverManager : MonoBehaviour {

	public GameManager gManager;
	private Animator anim;
	private void Awake() {
		anim = GetComponent<Animator>();
	}
	private void Update() {
		if (gManager.isGameOver) {
			anim.SetTrigger("GameOver");
		}
	}
}
