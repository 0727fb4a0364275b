/*
 * Cuts every sprite the game uses out of one atlas texture in Awake and keeps them in static
 * fields, so other components fetch them through static getters without a reference. All sprites
 * share a center pivot, 96 pixels per world unit and full-rect meshes. The getters return whatever
 * Awake stored, so they give null until it has run, and the array getters hand out the shared
 * arrays themselves.
 */
using UnityEngine;

public class GameSpriteProvider:MonoBehaviour{
	[SerializeField]
	private	Texture2D			itsBaseTexture;
	
	private	static	Sprite		itsTitleSprite;
	private	static	Sprite[]	itsTileSprites=		new Sprite[8];
	private	static	Sprite		itsCellSprite;
	private	static	Sprite		itsFrameSprite;
	private	static	Sprite[]	itsDigitSprites=	new Sprite[12];
	private	static	Sprite[]	itsButtonSprites=	new Sprite[12];
	private	static	Sprite[]	itsDialSprites=		new Sprite[3];
	private	static	Sprite[]	itsToggleSprites=	new Sprite[2];
	private	static	Sprite[]	itsLabelSprites=	new Sprite[4];
	
	void Awake(){
		Vector2			itsCenterPivot=				new Vector2(0.5f,0.5f);
		Vector4			itsFrameBorder=				new Vector4(12,12,12,12);
		// At 96 pixels per unit a 96-pixel tile or cell sprite spans exactly one world unit, the
		// spacing of the board cells.
		float			itsPixelsPerUnit=			96;
		SpriteMeshType	itsMeshType=				SpriteMeshType.FullRect;
		int				i,j,k;
		Rect			itsRect;
		
		itsTitleSprite=Sprite.Create(itsBaseTexture,new Rect(302, 450, 210, 62),itsCenterPivot,itsPixelsPerUnit,0,itsMeshType);
		for(j=0;j<2;j++){
			for(i=0;i<4;i++){
				k=j*4+i;
				// Tiles lie in a 2 by 4 grid of 96-pixel squares at a 100-pixel pitch, with index
				// k=row*4+column. For example, k=5 is Rect(102,102,96,96).
				itsRect=new Rect(2+i*100,2+j*100,96,96);
				itsTileSprites[k]=Sprite.Create(itsBaseTexture,itsRect,itsCenterPivot,itsPixelsPerUnit,0,itsMeshType);
			}
		}
		itsCellSprite=Sprite.Create(itsBaseTexture,new Rect(402,2,96,96),itsCenterPivot,itsPixelsPerUnit,0,itsMeshType);
		// The 12-pixel border on each side lets the 48-pixel frame stretch as a nine-slice without
		// scaling its edges.
		itsFrameSprite=Sprite.Create(itsBaseTexture,new Rect(402,102,48,48),itsCenterPivot,itsPixelsPerUnit,0,itsMeshType,itsFrameBorder);
		for(i=0;i<12;i++){
			itsRect=new Rect(2+i*32,202,30,40);
			itsDigitSprites[i]=Sprite.Create(itsBaseTexture,itsRect,itsCenterPivot,itsPixelsPerUnit,0,itsMeshType);
		}
		for(j=0;j<3;j++){
			for(i=0;i<4;i++){
				k=j*4+i;
				// Buttons form 3 columns of 4, running down from y 450 in 64-pixel steps, with
				// k=j*4+i. So k=5 is column 1, second from the top, Rect(102,386,96,60).
				itsRect=new Rect(2+j*100,450-i*64,96,60);
				itsButtonSprites[k]=Sprite.Create(itsBaseTexture,itsRect,itsCenterPivot,itsPixelsPerUnit,0,itsMeshType);
			}
		}
		itsDialSprites[0]=Sprite.Create(itsBaseTexture,new Rect(402,256,96,96),itsCenterPivot,itsPixelsPerUnit,0,itsMeshType);
		itsDialSprites[1]=Sprite.Create(itsBaseTexture,new Rect(502,302,4,52),itsCenterPivot,itsPixelsPerUnit,0,itsMeshType);
		itsDialSprites[2]=Sprite.Create(itsBaseTexture,new Rect(380,256,16,96),itsCenterPivot,itsPixelsPerUnit,0,itsMeshType);
		itsToggleSprites[0]=Sprite.Create(itsBaseTexture,new Rect(304,260,32,32),itsCenterPivot,itsPixelsPerUnit,0,itsMeshType);
		itsToggleSprites[1]=Sprite.Create(itsBaseTexture,new Rect(344,260,32,32),itsCenterPivot,itsPixelsPerUnit,0,itsMeshType);
		for(i=0;i<4;i++){
			itsRect=new Rect(302,433-i*16,96,14);
			itsLabelSprites[i]=Sprite.Create(itsBaseTexture,itsRect,itsCenterPivot,itsPixelsPerUnit,0,itsMeshType);
		}
	}
	
	public	static	Sprite		GetTitle	(){return itsTitleSprite;}
	public	static	Sprite[]	GetTileTable(){return itsTileSprites;}
	public	static	Sprite		GetCell		(){return itsCellSprite;}
	public	static	Sprite		GetFrame	(){return itsFrameSprite;}
	public	static	Sprite[]	GetDigitTable(){return itsDigitSprites;}
	public	static	Sprite[]	GetButtonTable(){return itsButtonSprites;}
	public	static	Sprite[]	GetDialTable(){return itsDialSprites;}
	public	static	Sprite[]	GetToggleTable(){return itsToggleSprites;}
	public	static	Sprite[]	GetLabelTable(){return itsLabelSprites;}
	
}
