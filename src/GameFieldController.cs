/*
 * Runs the 8 by 8 board. Start clones one template into 64 cells, wires their static signals to
 * this controller and shows an opening pattern. StartGame runs GameSequence, which each turn
 * queues a random tile, waits for a click on a ready cell, places the tile and tests for closed
 * loops. itsFieldTile holds the tile kind and itsClusterTable the cluster id, both -1 for empty
 * cells after CleanField. These tables are the state that LoopTest, ClearLoop and FieldTest share,
 * and itsPhase gates the cell callbacks and AbortGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameFieldController:MonoBehaviour{
	private enum enumFieldPhase{INIT,OPENING,IDLE,START,WAIT,MOVE,TEST,ABORT,END,QUIT};
	
	[SerializeField]private	ScoreManager	itsScoreManager;
	[SerializeField]private	NumberDisplay	itsTileRemainDisplay;
	
	private	TilePoolManager					itsTilePool;
	private	TileQueueManager	  			itsTileQueue;
	
	/// <summary>
	/// Cell index is row*8+column, with rows stacked along +y from the template, so +8 is one row
	/// north and -8 one row south.
	/// </summary>
	private GameCellController[]			itsCell=			new GameCellController[64];
	private	int[]							itsFieldTile=		new int[64];
	private	int[]							itsClusterTable=	new int[64];
	/// <summary>
	/// FieldTest applies these only to inner cells, where the offsets never wrap a row or leave the
	/// board.
	/// </summary>
	private	readonly	int[]				itsNeighborTable=	new int[]{-8,-1,1,8};
	/// <summary>
	/// One row per tile kind from 0 to 10, and each column says whether the kind connects in
	/// direction 0 N, 1 E, 2 S or 3 W. Two tiles link only if one connects in direction i and its
	/// neighbor there connects in (i+2)%4.
	/// </summary>
	private	readonly	bool[][]			itsLinkTable=		new bool[][]{
		new bool[]{ true,false, true,false},new bool[]{false, true,false, true},
		new bool[]{ true, true,false,false},new bool[]{false, true, true,false},
		new bool[]{false,false, true, true},new bool[]{ true,false,false, true},
		new bool[]{ true, true,false, true},new bool[]{ true, true, true,false},
		new bool[]{false, true, true, true},new bool[]{ true,false, true, true},
		new bool[]{ true, true, true, true},
	};
	
	private int			itsNextTile;
	/// <summary>
	/// Cell of the latest placement. Its index is also the cluster id of the new tile and of any
	/// loop it closes.
	/// </summary>
	private	int			itsMoveCell;
	private	int			itsTileRemain;
	private	int			itsTileReward;
	private	bool		itsAbortFlag;
	
	private		enumFieldPhase	itsPhase;
	private		System.Action	itsEndSignal;
	
	void Start(){
				Transform			itsSelfTransform=transform;
				Transform			itsCellTransform=itsSelfTransform.Find("CellArea");
		const	char				itsCaptionChar=	 '0';
		const	string				itsCaptionText=	 "GameCell";
		const	string				itsPoolName=	 "TilePool";
		const	string				itsQueueName=	 "TileQueue";
				Transform			itsCellBase=	 itsCellTransform.Find(itsCaptionText+itsCaptionChar.ToString()+itsCaptionChar.ToString());
				GameObject			itsCellObject=	 itsCellBase.gameObject;
				GameObject			itsNewCell;
				Vector3				itsCellPosition= itsCellBase.position;
				int					i;
				int					j,k;
				
				itsPhase=enumFieldPhase.OPENING;
				itsTilePool=	itsSelfTransform.Find(itsPoolName) .GetComponent<TilePoolManager>();
				itsTileQueue=	itsSelfTransform.Find(itsQueueName).GetComponent<TileQueueManager>();
				itsCell[0]=itsCellObject.GetComponent<GameCellController>();
				itsCell[0].SetId(0);
				// The signals are static, so installing them once on cell 0 serves every cell.
				itsCell[0].SetupStatics(this,CellClicked,CellInfo,TileMoved);
				for(i=1;i<8;i++){
					itsNewCell=Instantiate(itsCellObject,itsCellPosition+new Vector3(i,0,0),Quaternion.identity,itsCellTransform);
					itsNewCell.name=itsCaptionText+itsCaptionChar.ToString()+i.ToString();
					itsCell[i]=itsNewCell.GetComponent<GameCellController>();
					itsCell[i].SetId(i);
				}
				for(j=1;j<8;j++){
					for(i=0;i<8;i++){
						k=j*8+i;
						itsNewCell=Instantiate(itsCellObject,itsCellPosition+new Vector3(i,j,0),Quaternion.identity,itsCellTransform);
						itsNewCell.name=itsCaptionText+j.ToString()+i.ToString();
						itsCell[k]=itsNewCell.GetComponent<GameCellController>();
						itsCell[k].SetId(k);
					}
				}
				StartCoroutine(OpeningSequence());
	}
	private	IEnumerator OpeningSequence(){
		// Waiting one frame lets the new cells run Start, which sets their sprite and OPENING
		// phase. These tiles are only shown: the tables stay unset until CleanField runs at game
		// start.
		yield return null;
		itsCell[40].JumpTile(itsTilePool.GetTile(0));
		itsCell[32].JumpTile(itsTilePool.GetTile(0));
		itsCell[24].JumpTile(itsTilePool.GetTile(2));
		itsCell[25].JumpTile(itsTilePool.GetTile(1));
		itsCell[34].JumpTile(itsTilePool.GetTile(3));
		itsCell[26].JumpTile(itsTilePool.GetTile(2));
		itsCell[35].JumpTile(itsTilePool.GetTile(4));
		itsCell[27].JumpTile(itsTilePool.GetTile(5));
		itsCell[36].JumpTile(itsTilePool.GetTile(3));
		itsCell[28].JumpTile(itsTilePool.GetTile(2));
		itsCell[37].JumpTile(itsTilePool.GetTile(4));
		itsCell[29].JumpTile(itsTilePool.GetTile(5));
		itsCell[38].JumpTile(itsTilePool.GetTile(3));
		itsCell[30].JumpTile(itsTilePool.GetTile(7));
		itsCell[22].JumpTile(itsTilePool.GetTile(0));
		itsCell[39].JumpTile(itsTilePool.GetTile(4));
		itsCell[31].JumpTile(itsTilePool.GetTile(5));
		itsPhase=enumFieldPhase.IDLE;
	}
	
	public	void StartGame(){
		itsPhase=enumFieldPhase.START;
		itsNextTile=-1;
		StartCoroutine(GameSequence());
	}
	private	IEnumerator GameSequence(){
		bool	theDeadEndFlag=false;
		
		itsAbortFlag=false;
		yield return new WaitForSeconds(0.1f);
		CleanField();
		itsScoreManager.GameStart();
		yield return new WaitForSeconds(0.4f);
	{	int	i;
		// CleanField left every cell READY. Blocking the inner 6 by 6 leaves only the 28 border
		// cells open for the first tile.
		for(int j=1;j<7;j++){
			for(i=1;i<7;i++){
				itsCell[j*8+i].BlockCell();
			}
		}
	}	yield return new WaitForSeconds(0.1f);
		itsTileRemain=100;
		itsTileRemainDisplay.SetValue(itsTileRemain);
		itsTileReward=0;
		while(itsPhase!=enumFieldPhase.END){
			itsTileQueue.JumpTile(itsTilePool.GetTile(MakeNextTile()));
			itsPhase=enumFieldPhase.WAIT;
			yield return new WaitWhile(()=>itsPhase==enumFieldPhase.WAIT);
			if(itsPhase==enumFieldPhase.ABORT){
				// The queued tile goes back to standby, and the zero count ends the game below.
				itsTileQueue.PickTile().Standby();
				itsTileRemain=0;
				itsTileRemainDisplay.SetValue(itsTileRemain);
			}else{
				itsTileRemain--;
				itsTileRemainDisplay.SetValue(itsTileRemain);
				yield return new WaitForSeconds(0.5f);
				// TileMoved turns MOVE into TEST once the tile lands and records it in the tables.
				yield return new WaitWhile(()=>itsPhase==enumFieldPhase.MOVE);
				yield return new WaitForSeconds(0.1f);
				if(LoopTest()){
					itsTileRemain+=itsTileReward;
					itsTileRemainDisplay.SetValue(itsTileRemain);
					itsTileReward=0;
					yield return new WaitForSeconds(0.3f);
					ClearLoop();
				}
			}
			// An abort requested outside WAIT only sets the flag, so the current turn finishes
			// first. FieldTest also refreshes which empty cells are open.
			if(itsAbortFlag||itsTileRemain==0){
				itsPhase=enumFieldPhase.END;
			}else{
				theDeadEndFlag=FieldTest();
				if(theDeadEndFlag){
					itsPhase=enumFieldPhase.END;
				}
			}
			yield return null;
		}
		AudioClipPlayer.PlayEnd();
		// The message follows the end cause: abort first, then a full board, otherwise no tiles
		// left.
		MessageManager.ShowMessage(itsAbortFlag?4:theDeadEndFlag?3:2);
		yield return new WaitForSeconds(0.4f);
		itsScoreManager.GameEnd();
		yield return new WaitForSeconds(0.1f);
		itsEndSignal();
	}
	
	private	int MakeNextTile(){
		// The int overload excludes the maximum, giving kinds 0 to 10, one per itsLinkTable row.
		itsNextTile=Random.Range(0,11);
		return(itsNextTile);
	}
	public	void AbortGame(){
		itsAbortFlag=true;
		if(itsPhase==enumFieldPhase.WAIT){
			itsPhase=enumFieldPhase.ABORT;
		}
	}
	
	public	void QuitGame(){
		itsPhase=enumFieldPhase.QUIT;
		// Stopping GameSequence here means itsEndSignal is not sent on a quit.
		StopAllCoroutines();
		CleanField();
		itsScoreManager.GameQuit();
	}
	
	private	void CleanField(){
		for(int i=0;i<64;i++){
			itsCell[i].CleanTile();
			itsFieldTile[i]=-1;
			itsClusterTable[i]=-1;
		}
	}
	
	private	void CellClicked(int theCellId){
		// Cells signal clicks only while READY, so a tile lands only on an empty open cell, and
		// only while a turn waits.
		if(itsPhase==enumFieldPhase.WAIT){
			itsPhase=enumFieldPhase.MOVE;
			itsMoveCell=theCellId;
			itsCell[itsMoveCell].MoveTile(itsTileQueue.PickTile());
		}
	}
	private	void CellInfo(int theCellId){
		if(Application.isEditor){
			print("Cell "+theCellId.ToString()+" in cluster "+itsClusterTable[theCellId].ToString()+".");
		}
	}
	private	void TileMoved(){
		if(itsPhase==enumFieldPhase.MOVE){
			AudioClipPlayer.PlayTile();
			itsPhase=enumFieldPhase.TEST;
			itsFieldTile[itsMoveCell]=itsNextTile;
			itsClusterTable[itsMoveCell]=itsMoveCell;
			itsNextTile=-1;
		}
	}
	/// <summary>
	/// Checks whether the tile at itsMoveCell closes a loop, which happens when two of its linked
	/// neighbors are already in one cluster. On a loop, the loop cells are relabeled itsMoveCell
	/// for counting and ClearLoop, and score and bonus are updated. Otherwise every linked neighbor
	/// cluster is merged into the new tile's cluster.
	/// </summary>
	private	bool LoopTest(){
		bool					bLoopFlag=false;
		int						itsLoopCount=0;
		int						i;
		bool[]					theFlagArray=new bool[4];
		int[]					theClusterArray=new int[]{-1,-1,-1,-1};
		
		// Returns the neighbor in direction 0 N (+8), 1 E (+1), 2 S (-8) or 3 W (-1), or -1 off
		// the board. The &0x7 gives the column.
		int GetNeighborCell(int theBaseCell,int theDirection){
			int	theNeighborCell=-1;
			switch(theDirection){
				case 0:		//N
					theNeighborCell=theBaseCell<56 ?theBaseCell+8:-1;
					break;
				case 1:		//E
					theNeighborCell=(theBaseCell&0x7)<7 ?theBaseCell+1:-1;
					break;
				case 2:		//S
					theNeighborCell=7<theBaseCell ?theBaseCell-8:-1;
					break;
				case 3:		//W
					theNeighborCell=0<(theBaseCell&0x7) ?theBaseCell-1:-1;
					break;
			}
			return(theNeighborCell);
		}
		void LoopCluster(int theDirection){
			LoopClusterSub(GetNeighborCell(itsMoveCell,theDirection),theDirection,itsClusterTable[itsMoveCell]);
			itsLoopCount++;
		}
		// Depth-first walk through the neighbor's old cluster that never steps back toward the
		// cell it came from. A branch reaches the loop when it meets a cell labeled
		// theLoopCluster, the placed tile included, or when its recursion returns null. A cell on
		// the loop takes theLoopCluster and returns null. A cell off the loop returns itself plus
		// its branches' cells, and a loop cell relabels each such branch with the index of the
		// branch's first cell, so side branches survive ClearLoop.
		HashSet<int> LoopClusterSub(int theNextCell,int theDirection,int theLoopCluster){
			HashSet<int>	theOtherSide=null;
			int				theTileKind=itsFieldTile[theNextCell];
			int				theEachCluster=itsClusterTable[theNextCell];
			int				i,j;
			int				theNeighborCell,theNeighborTile;
			HashSet<int>[]	theOtherSideTable=new HashSet<int>[4];
			int[]			theLoopDirCopy=new int[3];
			int[]			theLoopCellCopy=new int[3];
			int				theLocalSearchCount=0;
			int				theLocalLoopCount=0;
			bool			bWhetherLoop=false;
			for(i=0;i<4;i++){
				if(i!=(theDirection+2)%4 && itsLinkTable[theTileKind][i]){
					theNeighborCell=GetNeighborCell(theNextCell,i);
					if(0<=theNeighborCell){
						theNeighborTile=itsFieldTile[theNeighborCell];
						if(0<=theNeighborTile && itsLinkTable[theNeighborTile][(i+2)%4]){
							if(itsClusterTable[theNeighborCell]==theEachCluster){
								theOtherSideTable[i]=LoopClusterSub(theNeighborCell,i,theLoopCluster);
								if(theOtherSideTable[i]==null){
									bWhetherLoop=true;
									theLocalLoopCount++;
								}else{
									theLoopDirCopy[theLocalSearchCount]=i;
									theLoopCellCopy[theLocalSearchCount]=theNeighborCell;
									theLocalSearchCount++;
								}
							}else	if(itsClusterTable[theNeighborCell]==theLoopCluster){
								bWhetherLoop=true;
								theLocalLoopCount++;
							}
						}
					}
				}
			}
			if(bWhetherLoop){
				itsClusterTable[theNextCell]=theLoopCluster;
				// A cell where k branches reach the loop adds k-1 loops. On a plain ring every
				// cell has one such branch, so the count stays 1.
				itsLoopCount+=(theLocalLoopCount-1);
				if(0<theLocalSearchCount){
					for(i=0;i<theLocalSearchCount;i++){
						theNeighborCell=theLoopCellCopy[i];
						foreach(int k0 in theOtherSideTable[theLoopDirCopy[i]]){
							itsClusterTable[k0]=theNeighborCell;
						}
					}
				}
			}else{
				if(0<theLocalSearchCount){
					theOtherSide=theOtherSideTable[theLoopDirCopy[0]];
					if(1<theLocalSearchCount){
						for(j=1;j<theLocalSearchCount;j++){
							foreach(int j0 in theOtherSideTable[theLoopDirCopy[j]]){
								theOtherSide.Add(j0);
							}
						}
					}
				}else{
					theOtherSide=new HashSet<int>();
				}
				theOtherSide.Add(theNextCell);
			}
			return(theOtherSide);
		}
		void LinkCluster(int theBaseCluster,int theNeighborCluster){
			for(int i=0;i<64;i++){
				if(itsClusterTable[i]==theNeighborCluster){
					itsClusterTable[i]=theBaseCluster;
				}
			}
		}
		int theClusterCounter=0;
		int theMoveTile=itsFieldTile[itsMoveCell];
		int theNeighborCell,theNeighborTile;
		for(i=0;i<4;i++){
			if(itsLinkTable[theMoveTile][i]){
				theNeighborCell=GetNeighborCell(itsMoveCell,i);
				if(0<=theNeighborCell){
					theNeighborTile=itsFieldTile[theNeighborCell];
					if(0<=theNeighborTile && itsLinkTable[theNeighborTile][(i+2)%4]){
						theClusterArray[i]=itsClusterTable[theNeighborCell];
					}
				}
			}
		}
		// The lowest direction of each group sharing a cluster flags its partners and walks the
		// loop once. For example, if N and S are both in cluster 20, flags 0 and 2 are set and the
		// walk starts from N only.
		for(i=0;i<3;i++){
			if(0<=theClusterArray[i] && !theFlagArray[i]){
				for(int j=i+1;j<4;j++){
					if(theClusterArray[i]==theClusterArray[j]){
						theFlagArray[i]=theFlagArray[j]=true;
						bLoopFlag=true;
					}
				}
				if(theFlagArray[i]){
					LoopCluster(i);
				}
			}
		}
		if(bLoopFlag){
			AudioClipPlayer.PlayLoop();
			for(i=0;i<64;i++){
				if(itsClusterTable[i]==itsMoveCell){
					itsCell[i].SetHighlight();
					theClusterCounter++;
				}
			}
			itsScoreManager.GameLoop(itsLoopCount,theClusterCounter);
			// Bonus tiles: 24 cells in one loop give 24-20+5=9, while 12 cells give -3, which is
			// clamped to 0.
			itsTileReward+=Mathf.Max(theClusterCounter-20+itsLoopCount*5,0);
		}else{
			for(i=0;i<4;i++){
				if(!theFlagArray[i] && 0<=theClusterArray[i]){
					LinkCluster(itsClusterTable[itsMoveCell],theClusterArray[i]);
				}
			}
		}
		return(bLoopFlag);
	}
	private	void ClearLoop(){
		for(int i=0;i<64;i++){
			// Side branches were relabeled earlier, so only loop cells are removed.
			if(itsClusterTable[i]==itsMoveCell){
				itsCell[i].CleanTile();
				itsFieldTile[i]=-1;
				itsClusterTable[i]=-1;
			}
		}
	}
	/// <summary>
	/// Returns true only when all 64 cells hold tiles. Each empty inner cell becomes READY if an
	/// orthogonal neighbor has a tile and BLOCK otherwise, while border cells are never blocked.
	/// </summary>
	private	bool FieldTest(){
		bool	bBlocked=true;
		bool	bReady;
		int		i;
		
		for(int j=1;j<7;j++){
			for(int k=1;k<7;k++){
				int theCell=j*8+k;
				if(itsFieldTile[theCell]<0){
					bBlocked=false;
					bReady=false;
					for(int l=0;l<4;l++){
						if(0<=itsFieldTile[theCell+itsNeighborTable[l]]){
							bReady=true;
							break;
						}
					}
					if(bReady){
						itsCell[theCell].ReadyCell();
					}else{
						itsCell[theCell].BlockCell();
					}
				}
			}
		}
		if(bBlocked){
			// For i from 0 to 6 these four indices cover all 28 border cells: row 0, row 7, column
			// 0 from 8 to 56 and column 7 from 55 down to 7.
			for(i=0;i<7;i++){
				if(itsFieldTile[i]<0)		bBlocked=false;
				if(itsFieldTile[63-i]<0)	bBlocked=false;
				if(itsFieldTile[(i+1)*8]<0)	bBlocked=false;
				if(itsFieldTile[55-i*8]<0)	bBlocked=false;
			}
		}
		return(bBlocked);
	}
	
	public	void SetDelegate(System.Action theEndSignal){
		itsEndSignal=theEndSignal;
	}
}
