/*
 * A sliding-tile puzzle on a columns-by-rows grid with one empty cell. Cells are numbered left to
 * right and top to bottom, so cell i is at column i % columns and row i / columns. Init lays out
 * the child tiles, validates them and sizes the collider. A press is mapped to a cell, and
 * TileClicked slides every tile between that cell and the gap one step toward the gap through
 * MoveTiles and MoveTile. After each player move, CheckCompletion compares every tile's cell with
 * its finalPosition. Shuffle uses the same moves without animation or events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using System;
using System.Collections.Generic;

[RequireComponent ( typeof ( BoxCollider2D ) )]
public class ShiftPuzzle : MonoBehaviour, IPointerDownHandler
{
    public int columns;
    public int rows;

    /// <summary>
    /// Distance between tiles.
    /// </summary>
    public float tileSpacing;
    /// <summary>
    /// Length of each tile tween, in seconds.
    /// </summary>
    public float animationDuration = .2f;

    public AnimationCurve animationCurve;

    [Serializable]
    public class TriggerEvent : UnityEngine.Events.UnityEvent { }

    [FormerlySerializedAs ( "onComplete" )][SerializeField]
    protected TriggerEvent m_onComplete = new TriggerEvent ();
    public TriggerEvent onComplete { get { return m_onComplete; } set { m_onComplete = value; } }

    [FormerlySerializedAs ( "onTileMove" )][SerializeField]
    protected TriggerEvent m_onTileMove = new TriggerEvent ();
    public TriggerEvent onTileMove { get { return m_onTileMove; } set { m_onTileMove = value; } }

    /// <summary>
    /// If true, shows the last sprite.
    /// </summary>
    public bool showLastImageWhenCompleted;

    /// <summary>
    ///  Extra child.
    /// </summary>
    protected int gap;

    /// <summary>
    /// Image replaced by the extra child.
    /// </summary>
    protected Sprite lastSprite;

    /// <summary>
    /// Used in editor to display messages.
    /// </summary>
    [HideInInspector]
    public string editorMessage;

    /// <summary>
    /// Filled from the child ShiftPuzzleTile components by Init. Every tile's position holds its
    /// committed cell index.
    /// </summary>
    protected List<ShiftPuzzleTile> tiles = new List<ShiftPuzzleTile> ();
    /// <summary>
    /// Local centre of cell 0, which keeps the grid centred on the transform. For example, 3
    /// columns with spacing 1 give x = -1.
    /// </summary>
    protected Vector2 topLeft = Vector2.zero;

    /// <summary>
    /// Set by Complete. It keeps OnPointerDown ignoring presses even after tween callbacks
    /// re-enable the collider.
    /// </summary>
    protected bool _completed;
    public bool completed
    {
        get { return _completed; }
    }

    /// <summary>
    /// Applies random legal moves instantly. Presses on the gap or on cells out of line with it
    /// return false and are not counted. It stops once more than steps moves are made and
    /// IsShuffledProperly passes.
    /// </summary>
    public void Shuffle ( int steps )
    {
        int moves = 0;

        while ( true )
        {
            if ( TileClicked ( UnityEngine.Random.Range ( 0, columns * rows ), true ) )
                moves++;

            if ( moves > steps && IsShuffledProperly () )
                return;
        }
    }

    bool IsShuffledProperly ()
    {
        int count = 0;
        for ( int i = 0; i < tiles.Count; i++ )
        {
            if ( tiles [i].position != tiles [i].finalPosition )
                count++;
        }

        // More than 40% of tiles must be out of place. With 8 tiles, 3 misplaced fails (3 > 3.2 is
        // false) and 4 passes.
        return count > tiles.Count * .4f;
    }

    /// <summary>
    /// Sprites are assigned by index. The sprite at index tiles.Count, one past the last tile,
    /// becomes lastSprite for the completed image. Any later sprites are ignored.
    /// </summary>
    public void Init ( ShiftPuzzleAsset asset )
    {
        Init ();
        
        for ( int i = 0; i < asset.sprites.Count; i++ )
        {
            if ( i < tiles.Count )
                tiles [i].GetComponent<SpriteRenderer> ().sprite = asset.sprites [i];

            if ( i == tiles.Count )
                lastSprite = asset.sprites [i];
        }
    }

    /// <summary>
    /// The collider stays disabled unless every check passes. On failure, editorMessage explains
    /// why and the puzzle stays unclickable.
    /// </summary>
    public void Init ()
    {
        GetComponent<BoxCollider2D> ().enabled = false;

        tiles.Clear ();
        tiles.AddRange ( GetComponentsInChildren<ShiftPuzzleTile> () );

        // Exactly one cell must stay empty; for example, a 3x3 grid needs 8 tiles.
        if ( tiles.Count != columns * rows - 1 )
        {
            editorMessage = "Wrong number of tiles in ShifPuzzle. " + (columns * rows - 1) + " tiles expected.";

            return;
        }

        // With 4 columns and spacing 2, x = -(8 - 2) * 0.5 = -3, giving cell centres at -3, -1, 1
        // and 3.
        topLeft.x = -(columns * tileSpacing - tileSpacing) * .5f;
        topLeft.y = ( rows * tileSpacing - tileSpacing ) * .5f;

        List<int> usedPositions = new List<int> ();

        for ( int i = 0; i < tiles.Count; i++ )
        {
            // Each finalPosition must be unique, or two tiles would claim the same solved cell.
            if ( usedPositions.Contains ( tiles [i].finalPosition ) )
            {
                editorMessage = "Conflict of finalPositions in ShifPuzzle tiles. " + tiles [i].finalPosition + " is already used.";
                return;
            }

            usedPositions.Add ( tiles [i].finalPosition );

            // Tile i is placed at cell i in child order, not at its finalPosition, so the starting
            // arrangement follows the hierarchy order.
            tiles [i].transform.localPosition = new Vector3 ( topLeft.x + ( tileSpacing * Mathf.Repeat ( i, columns ) ), topLeft.y - ( tileSpacing * Mathf.Floor ((float) i / columns ) ) , 0 );
            tiles [i].position = tiles [i].newPosition = i;
        }

        editorMessage = string.Empty;

        // Uses the child count as the empty cell. This is the last cell only when tiles are the
        // only children.
        gap = transform.childCount;

        Vector2 v2 = Vector2.zero;

        // A centred collider the size of the whole grid lets any press inside the grid reach
        // OnPointerDown.
        GetComponent<BoxCollider2D> ().offset = Vector2.zero;

        v2.x = columns * tileSpacing;
        v2.y = rows * tileSpacing;
        GetComponent<BoxCollider2D> ().size = v2;

        GetComponent<BoxCollider2D> ().enabled = true;
    }

    public void OnPointerDown ( PointerEventData eventData )
    {
        if ( _completed )
            return;

        // The press is made relative to the transform's position and compared against unrotated,
        // unscaled cell centres. The grid therefore has to keep rotation and scale at identity for
        // hits to line up.
        Vector3 pos = (eventData.pressEventCamera.ScreenToWorldPoint( eventData.pressPosition )) - transform.position;

        // Tests a square of side tileSpacing around each cell centre and uses the first match.
        // Because the comparisons are strict, a press exactly on a cell border matches no cell.
        for ( int i = 0; i < columns * rows; i++ )
        {
            if ( pos.x > topLeft.x + ( tileSpacing * Mathf.Repeat ( i, columns ) ) - tileSpacing * .5f &&
                pos.x < topLeft.x + ( tileSpacing * Mathf.Repeat ( i, columns ) ) + tileSpacing * .5f &&
                pos.y < topLeft.y - ( tileSpacing * Mathf.Floor ((float)i / columns ) ) + tileSpacing * .5f &&
                pos.y > topLeft.y - ( tileSpacing * Mathf.Floor ((float)i / columns) ) - tileSpacing * .5f)
            {
                TileClicked ( i );

                break;
            }
        }
    }

    /// <summary>
    /// Moves only when the pressed cell shares a row or column with the gap and is not the gap, and
    /// returns whether a move happened. For example, with 3 columns, gap 8 (row 2, column 2) and
    /// tile 2 (row 0, column 2), rowOffset is 2.
    /// </summary>
    public bool TileClicked ( int tile, bool shuffling = false )
    {
        // row, column of the clicked tile
        int row = Mathf.FloorToInt ( (float) tile / columns );
        int column = tile - row * columns;

        // row, column of the free tile
        int gRow = Mathf.FloorToInt ( (float) gap / columns );
        int gColumn = gap - gRow * columns;

        // if there's a complete column, row difference between free and clicked tiles
        if ( gRow > row && gColumn == column )
        {
            MoveTiles ( tile, gRow, gColumn, gRow - row, 0, shuffling );

            return true;
        }

        // if there's a complete column, row difference between free and clicked tiles
        if ( gRow < row && gColumn == column )
        {
            MoveTiles ( tile, gRow, gColumn, gRow - row, 0, shuffling );

            return true;
        }

        // if there's a complete row, column difference between free and clicked tiles
        if ( gColumn < column && gRow == row )
        {
            MoveTiles ( tile, gRow, gColumn, 0, gColumn - column, shuffling );

            return true;
        }

        if ( gColumn > column && gRow == row )
        {
            MoveTiles ( tile, gRow, gColumn, 0, gColumn - column, shuffling );

            return true;
        }

        return false;
    }

    /// <summary>
    /// Walks from the clicked cell toward the gap, moving the tile at each cell one step. In the
    /// example, tile 2 goes to 5, then tile 5 goes to 8. MoveTile searches the committed position,
    /// which is only updated after the loop, so a tile already moved is not found again at its new
    /// cell.
    /// </summary>
    public void MoveTiles ( int tile, int row, int column, int rowOffset, int columnOffset, bool shuffling = false )
    {
        if ( rowOffset == 0 )
        {
            for ( int i = 0; i < Mathf.Abs ( columnOffset ); i++ )
            {
                MoveTile ( tile + i * ( int ) Mathf.Sign ( columnOffset ), ( tile + i * ( int ) Mathf.Sign ( columnOffset ) + (int)Mathf.Sign ( columnOffset ) ), shuffling );
            }
        }
        else
        {
            for ( int i = 0; i < Mathf.Abs ( rowOffset ); i++ )
            {
                MoveTile ( tile + i * columns * ( int ) Mathf.Sign ( rowOffset ), ( tile + i * columns * ( int ) Mathf.Sign ( rowOffset ) + ( int ) Mathf.Sign ( rowOffset ) * columns ), shuffling );
            }
        }

        // The clicked cell becomes empty once its tile has moved toward the old gap.
        gap = tile;

        for ( int i = 0; i < tiles.Count; i++ )
        {
            tiles [i].position = tiles [i].newPosition;
        }

        // Shuffle moves trigger no completion check and no onTileMove event.
        if ( !shuffling )
        {
            CheckCompletion ();

            m_onTileMove.Invoke ();
        }
    }
    
    /// <summary>
    /// Finds the tile whose committed position is tile and sends it to newTile. In play it tweens
    /// there and disables the collider until OnMovementEnded runs. During a shuffle it snaps there
    /// at once.
    /// </summary>
    void MoveTile ( int tile, int newTile, bool shuffling = false )
    {
        for ( int i = 0; i < tiles.Count; i++ )
        {
            if ( tiles [i].position == tile )
            {
                int row = Mathf.FloorToInt ( (float) newTile / columns );
                int column = newTile - row * columns;

                if ( !shuffling )
                    GetComponent<BoxCollider2D> ().enabled = false;

                if ( !shuffling )
                {
                    Go.to (tiles [i].transform, animationDuration, new GoTweenConfig ().onComplete ( OnMovementEnded ).setEaseCurve ( animationCurve ).localPosition ( new Vector3 ( topLeft.x + ( tileSpacing * column ), topLeft.y - ( tileSpacing * row ), 0f ) ) );
                }
                else
                {
                    tiles [i].transform.localPosition = new Vector3(topLeft.x + (tileSpacing * column), topLeft.y - (tileSpacing * row), 0f);
                }
                
                tiles[i].newPosition = newTile;
                break;
            }
        }
    }

    void OnMovementEnded ( AbstractGoTween tween )
    {
        GetComponent<BoxCollider2D> ().enabled = true;
    }
    
    /// <summary>
    /// Completes only when every tile is at its finalPosition. The gap is not checked; it is simply
    /// whichever cell is left over.
    /// </summary>
    public bool CheckCompletion ()
    {
        for ( int i = 0; i < tiles.Count; i++ )
        {
            if ( tiles [i].position != tiles [i].finalPosition )
            {
                return false;
            }
        }

        Complete ();

        return true;
    }

    /// <summary>
    /// Can fill the bottom-right cell with lastSprite on the first tile's sorting layer. It then
    /// disables the collider, sets the completed flag and invokes onComplete.
    /// </summary>
    public void Complete ()
    {
        if ( showLastImageWhenCompleted )
        {
            SpriteRenderer sr = new GameObject ("last image").AddComponent<SpriteRenderer> ();
            sr.transform.SetParent ( transform );
            sr.transform.localPosition = new Vector3 (topLeft.x + ( tileSpacing * ( columns - 1 ) ), topLeft.y - ( tileSpacing * (rows - 1) ), 0f );
            sr.sprite = lastSprite;
            sr.sortingLayerID = tiles [0].GetComponent<SpriteRenderer> ().sortingLayerID;
        }

        GetComponent<BoxCollider2D> ().enabled = false;

        _completed = true;

        m_onComplete.Invoke ();
    }
}
