/*
 * Drives the application around the board: a fade-in, then enabling clicks and the three buttons,
 * then start, help and quit commands gated by itsPhase. Starting a game hands control to the field
 * until its end callback, GameEnded, returns to STANDBY. Quitting fades out and exits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameMasterController:MonoBehaviour{
	private enum enumGamePhase{INIT,OPENING,STANDBY,RUN,ENDING,QUIT};
	
	[SerializeField]private	GameFieldController		itsGameField;
	[SerializeField]private	HelpManager				itsHelpManager;
	[SerializeField]private	UiButtonSwitcher		itsStartButton;
	[SerializeField]private	UiButtonSwitcher		itsHelpButton;
	[SerializeField]private	UiButtonSwitcher		itsQuitButton;
	[SerializeField]private	CameraBackgroundFader	itsBackgroundFader;
	private		enumGamePhase		itsPhase;
	
	void Awake(){
		itsPhase=enumGamePhase.OPENING;
		GetComponent<SpriteRenderer>().sprite=GameSpriteProvider.GetTitle();
		// Both the background fade and OpeningSequence are handed to GlobalFader rather than run
		// here.
		GlobalFader.SetStartAction(0.3f,Opening,()=>{StartCoroutine(OpeningSequence());});
	}
	void Opening(){
		itsBackgroundFader.FadeColor(new Color32(204,221,238,255),0.3f);
	}
	IEnumerator OpeningSequence(){
		yield return null;
		// The end callback is registered before the buttons become usable, so no game starts
		// without it.
		itsGameField.SetDelegate(GameEnded);
		yield return new WaitForSeconds(0.5f);
		GetComponent<MouseClickDispatcher>().SetActive(true);
		yield return new WaitForSeconds(0.5f);
		itsStartButton.SetInteractable(true);
		itsHelpButton.SetInteractable(true);
		itsQuitButton.SetInteractable(true);
		itsPhase=enumGamePhase.STANDBY;
	}
	
	public	void CommandStart(){
		if(itsPhase==enumGamePhase.STANDBY){
			itsPhase=enumGamePhase.RUN;
			StartCoroutine(GameStartSequence());
		}
	}
	IEnumerator GameStartSequence(){
		yield return null;
		itsStartButton.SetInteractable(false);
		itsGameField.StartGame();
	}
	
	public	void CommandHelp(){
		itsHelpManager.OpenHelp();
	}
	
	/// <summary>
	/// During a game Quit only aborts it. The phase stays RUN until GameEnded, so leaving needs a
	/// second press in STANDBY.
	/// </summary>
	public	void CommandQuit(){
		if(itsPhase==enumGamePhase.STANDBY){
			itsPhase=enumGamePhase.ENDING;
			StartCoroutine(EndingSequence());
		}else	if(itsPhase==enumGamePhase.RUN){
			itsGameField.AbortGame();
		}
	}
	IEnumerator EndingSequence(){
		yield return null;
		itsStartButton.SetInteractable(false);
		itsHelpButton.SetInteractable(false);
		itsQuitButton.SetInteractable(false);
		itsGameField.QuitGame();
		yield return new WaitForSeconds(0.1f);
		GetComponent<MouseClickDispatcher>().SetActive(false);
		MessageManager.ShowMessage(1);
		yield return new WaitForSeconds(0.5f);
		GlobalFader.FadeOut(0.3f,new Color32(221,238,255,255),AppQuit);
	}
	void AppQuit(){
		itsPhase=enumGamePhase.QUIT;
		// Application.Quit does nothing in the editor, so only a log line is printed there.
		if(Application.isEditor){
			print("QUIT");
			return;
		}
		Application.Quit();
	}
	
	void GameEnded(){
		if(itsPhase==enumGamePhase.RUN){
			itsStartButton.SetInteractable(true);
			itsPhase=enumGamePhase.STANDBY;
		}
	}
}
