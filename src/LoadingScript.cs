/*
 * When LevelClick.tut is set, toggles the tutorial object every half second, then after 3 seconds
 * hides disable and ends the blinking. Otherwise it hides disable at once.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour
{
	
	public GameObject tutorial;
	public GameObject disable ;
    private bool isBlinking = true;

	void Start(){
		if (LevelClick.tut) {
			StartCoroutine(BlinkText());
			StartCoroutine(StopBlinking());
			LevelClick.tut = false;
		} else {
			disable.SetActive (false);
		}
	}
    
	public IEnumerator BlinkText()
    {
        // Checked once per one-second cycle, so the blinking ends at the end of a cycle.
        while (isBlinking)
        {
			tutorial.SetActive (false);
			yield return new WaitForSeconds(.5f);
			tutorial.SetActive (true);
			yield return new WaitForSeconds(.5f);
		}
    }

	private	IEnumerator StopBlinking()
	{
		yield return new WaitForSeconds(3f);
		isBlinking = false;
		disable.SetActive (false);
	}
}
