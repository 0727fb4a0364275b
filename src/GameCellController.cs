/*
 * Controls one board cell, whose phase sets its tint, its click receiver's target type (1 only
 * when READY, 2 otherwise) and what a click does. A READY cell reports its id through the click
 * signal and a TILE cell through the info signal. These signals are static, so every cell shares
 * them. The field assigns ids, installs the signals, places tiles with JumpTile or MoveTile, and
 * resets cells with CleanTile, ReadyCell and BlockCell.
 */
using UnityEngine;

public class GameCellController:MonoBehaviour{
	private enum enumCellPhase{INIT,OPENING,READY,BLOCK,TILE};
	
	private	SpriteRenderer	itsRenderer;
	
	private	int				itsId			=-1;
	private	MouseClickReceiver		itsReceiver;
	private	GameTileController		itsTile;
	private	Vector3					itsTilePosition;
	
	private	enumCellPhase		itsPhase;
	
	private	static	GameFieldController	itsHost;
	private	static	System.Action<int>	itsClickSignal,itsInfoSignal;
	private	static	System.Action		itsMoveSignal;
	
	private	static	readonly	Color	itsReadyColor=new Color(1f,1f,1f);
	private	static	readonly	Color	itsBlockColor=new Color(0.93333f,0.93333f,0.93333f);
	
	void Awake(){
		itsRenderer=GetComponent<SpriteRenderer>();
		itsReceiver=GetComponent<MouseClickReceiver>();
		itsReceiver.SetDelegate(MouseClicked,null,null,null);
		// Tiles sit 0.1 lower in z than their cell, so the tile and cell sprites never share a
		// depth.
		itsTilePosition=transform.position+new Vector3(0f,0f,-0.1f);
	}
	
	void Start(){
		itsRenderer.sprite=GameSpriteProvider.GetCell();
		SetPhaseOpening();
	}
	
	private	void SetPhaseOpening(){
		itsPhase=enumCellPhase.OPENING;
		itsRenderer.color=itsReadyColor;
		itsReceiver.SetTargetType(2);
	}
	
	private	void SetPhaseReady(){
		itsPhase=enumCellPhase.READY;
		itsRenderer.color=itsReadyColor;
		itsReceiver.SetTargetType(1);
	}
	
	private	void SetPhaseBlock(){
		itsPhase=enumCellPhase.BLOCK;
		itsRenderer.color=itsBlockColor;
		itsReceiver.SetTargetType(2);
	}
	
	private	void SetPhaseTile(){
		itsPhase=enumCellPhase.TILE;
		itsReceiver.SetTargetType(2);
	}
	
	public	void SetHighlight(){itsTile.Highlight();}
	public	void SetId(int theId){itsId=theId;}
	public	void JumpTile(GameTileController theTile){
		itsTile=theTile;
		itsTile.JumpTo(itsTilePosition);
		SetPhaseTile();
	}
	public	void MoveTile(GameTileController theTile){
		itsTile=theTile;
		itsTile.MoveTo(itsTilePosition,TileMoved);
		SetPhaseTile();
	}
	/// <summary>
	/// Only moves started by MoveTile call back here. If the cell has left TILE before the move
	/// finishes, the signal is suppressed.
	/// </summary>
	private	void TileMoved(){
		if(itsPhase==enumCellPhase.TILE){
			itsMoveSignal();
		}
	}
	/// <summary>
	/// Works from any phase. A held tile goes to standby and is dropped, and the cell always ends
	/// READY.
	/// </summary>
	public	void CleanTile(){
		if(itsPhase!=enumCellPhase.READY){
			if(itsPhase==enumCellPhase.TILE){
				itsTile.Standby();
				itsTile=null;
			}
			SetPhaseReady();
		}
	}
	/// <summary>
	/// ReadyCell and BlockCell only switch between READY and BLOCK, so TILE and OPENING cells
	/// ignore them.
	/// </summary>
	public	void ReadyCell(){
		if(itsPhase==enumCellPhase.BLOCK){
   			SetPhaseReady();
		}
	}
	public	void BlockCell(){
		if(itsPhase==enumCellPhase.READY){
   			SetPhaseBlock();
		}
	}
	private	void MouseClicked(int theButton){
		if(itsPhase==enumCellPhase.READY){
			itsClickSignal(itsId);
		}else	if(itsPhase==enumCellPhase.TILE){
			itsInfoSignal(itsId);
		}
	}
	public	void SetupStatics(GameFieldController theHost,System.Action<int> theClickSignal,System.Action<int> theInfoSignal,System.Action theMoveSignal){
		itsHost=theHost;
		itsClickSignal=theClickSignal;
		itsInfoSignal=theInfoSignal;
		itsMoveSignal=theMoveSignal;
	}
}
