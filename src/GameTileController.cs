/*
 * Drives one game tile. Its type selects a sprite and a rotation, and it can be highlighted,
 * placed at once or glided to a position. Standby puts it back in its slot and reports its id
 * through a static callback. The sprites and that callback are static and shared by every tile,
 * and they are set through SetupStatics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameTileController : MonoBehaviour
{
    private int itsId = -1;
    private int itsType = -1;

    private Transform itsTransform;
    private SpriteRenderer itsRenderer;
    private Vector3 itsStandbyPosition;
    private Action itsMoveSignal;

    private static Sprite[] itsSprites;
    private static Action<int> itsReturnSignal;

    /// <summary>
    /// Maps types 0–10 to (sprite index, index into itsEulerTable); type 4 gives sprite 1 turned
    /// 180 degrees.
    /// </summary>
    private static readonly (int, int)[] itsTypeTable = new (int, int)[]
    {
        (0, 0), (0, 1),
        (1, 0), (1, 1), (1, 2), (1, 3),
        (2, 0), (2, 1), (2, 2), (2, 3),
        (3, 0)
    };

    private static readonly Vector3[] itsEulerTable = new Vector3[]
    {
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 270f),
        new Vector3(0f, 0f, 180f),
        new Vector3(0f, 0f, 90f)
    };

    private void Awake()
    {
        itsTransform = transform;
        itsRenderer = GetComponent<SpriteRenderer>();
    }

    public void SetId(int theId)
    {
        itsId = theId;
        // The current position becomes the standby position, so SetId must be called while the
        // tile sits in its slot.
        itsStandbyPosition = transform.position;
    }

    public int RefId()
    {
        return itsId;
    }

    public void SetType(int theType)
    {
        itsType = theType;
        itsRenderer.sprite = itsSprites[itsTypeTable[itsType].Item1];
        itsTransform.eulerAngles = itsEulerTable[itsTypeTable[itsType].Item2];
    }

    public void Highlight()
    {
        // Highlighted sprites sit four entries after the normal ones, so type 6 shows sprite 6;
        // SetType must have run first.
        itsRenderer.sprite = itsSprites[itsTypeTable[itsType].Item1 + 4];
    }

    public void JumpTo(Vector3 thePosition)
    {
        itsTransform.position = thePosition;
    }

    public void MoveTo(Vector3 thePosition, Action theMoveSignal)
    {
        itsMoveSignal = theMoveSignal;

        StartCoroutine("TileMoveSequence", thePosition);
    }

    private IEnumerator TileMoveSequence(Vector3 thePosition)
    {
        float distance = (thePosition - itsTransform.position).magnitude;

        // Duration grows with distance: 1.82 units takes 0.125 s and 8 units takes about 0.226 s.
        float duration = 0.125f + (distance - 1.82f) / 61f;
        float theDestTime = Time.time + duration;

        Vector3 velocity = (thePosition - itsTransform.position) / duration;

        // Offsets the tile by −0.1 on z while it travels; the final assignment restores the
        // target's z.
        itsTransform.Translate(new Vector3(0f, 0f, -0.1f));

        yield return null;

        // Stops up to one frame early so that the snap below ends the move exactly; the callback
        // fires one frame after the snap.
        while (Time.time < theDestTime - Time.deltaTime)
        {
            itsTransform.Translate(velocity * Time.deltaTime, Space.World);
            yield return null;
        }

        itsTransform.position = thePosition;
        yield return null;

        itsMoveSignal.Invoke();
    }

    public void Standby()
    {
        itsTransform.position = itsStandbyPosition;
        itsReturnSignal.Invoke(itsId);
    }

    public void SetupStatics(Action<int> theReturnSignal)
    {
        itsReturnSignal = theReturnSignal;
        itsSprites = GameSpriteProvider.GetTileTable();
    }
}
