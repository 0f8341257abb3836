/*
 * Builds and runs a sliding-tile puzzle on a UI rect. A texture is cut into rows×cols sprites,
 * which are put on pooled Image objects, shuffled and laid out in a grid. Swipe directions then
 * move pieces until every piece is back in its slot. The caller sets the texture with
 * onSetCGTexture2D, calls doAwake once, then calls initialize for each round, and after that feeds
 * directions to onMovePuzzle. gameObjectPuzzles is the shared state: its index is the grid slot,
 * each object's name is the slot it belongs to, and winCount counts how many of them match. The
 * last slot holds the transparent blank piece, and moves are tweened with DOTween while further
 * input is locked.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AutoGrid : MonoBehaviour
{
    
    int puzzleCount;
    int rows;
    int cols;
    /// <summary>
    /// Number of slots whose object name equals the slot index; it is set in placeSpriteCells and
    /// adjusted in checkWin.
    /// </summary>
    int winCount = 0;

    Vector2 gridOffset;
    Vector2 cellSize;
    Texture2D texture2D;
    
    Sprite[] spriteAr;
    /// <summary>
    /// Slot-ordered pool: the array index is the position in the grid, and the object at that index
    /// is the piece currently there.
    /// </summary>
    GameObject[] gameObjectPuzzles;
    Image[] puzzleImages;
    RectTransform rectGird;

    /// <summary>
    /// Slot currently occupied by the blank piece; moves shift this index by ±1 or ±cols.
    /// </summary>
    private int whiteIndex;

    /// <summary>
    /// Pool assigned in the inspector; it must hold at least MaxPuzzleCount objects, each with an
    /// Image and a first child used as an overlay.
    /// </summary>
    public GameObject[] images;


    public WinManger winManger;

    private int MaxPuzzleCount;
    private bool shake = false;
    private bool puzzles_DoMove = false;


    public void doAwake()
    {
        // 121 is 11×11, the largest grid LevelManager offers.
        MaxPuzzleCount = 121;
        rectGird = transform.GetComponent<RectTransform>();
        gameObjectPuzzles = new GameObject[MaxPuzzleCount];
        puzzleImages = new Image[MaxPuzzleCount];

        createPuzzleStandbyGameObject();
    }

    public void initialize(int i_iCols, int i_iRows)
    {

        winCount = 0;
        // With a zero dimension, the previous rows, cols and puzzleCount are kept.
        if (i_iCols != 0 && i_iRows != 0)
        {
            puzzleCount = i_iCols * i_iRows;
            rows = i_iRows;
            cols = i_iCols;
        }

        // The blank always starts in the last slot; the shuffle never touches that slot, so it is
        // still there after shuffling.
        whiteIndex = puzzleCount - 1;

        spriteAr = new Sprite[puzzleCount];
        

        // The order matters: reset needs whiteIndex and the dimensions, the sprites must exist
        // before they are assigned, and cells are placed only after the shuffle.
        resetPuzzleStandbyGameObject();
        splitTexture2DToSprites();
        setPuzzleSprite();
        placeSpriteCells();

    }

    private void createPuzzleStandbyGameObject()
    {
        for (int i = 0; i < MaxPuzzleCount; i++)
        {
            gameObjectPuzzles[i] = images[i];
        }
    }
    
    private void resetPuzzleStandbyGameObject()
    {
        RectTransform rectTransform;
        GameObject whiteObject;
        for (int i = 0; i < MaxPuzzleCount; i++)
        {
            // Every pooled object is hidden and parked off to the side, so pieces left over from a
            // larger previous grid do not show.
            gameObjectPuzzles[i].SetActive(false);
            gameObjectPuzzles[i].transform.localPosition = new Vector2(3000, 0);
            // Names are reassigned from the current array order, because earlier rounds left the
            // array shuffled; from here on, a name is the piece's home slot.
            gameObjectPuzzles[i].name = string.Empty + i;

            puzzleImages[i] = gameObjectPuzzles[i].GetComponent<Image>();
            // The first child is an overlay shown on every piece except the blank.
            whiteObject = gameObjectPuzzles[i].transform.GetChild(0).gameObject;

            if (i == whiteIndex)
            {
                whiteObject.SetActive(false);
            }
            else
            {
                whiteObject.SetActive(true);
            }
        }
        // Each cell gets an equal share of the grid rect, e.g. a 600×600 rect at 3×3 gives 200×200
        // cells.
        for (int i = 0; i < puzzleCount; i++)
        {
            rectTransform = gameObjectPuzzles[i].GetComponent<RectTransform>();
            float fCellWidth;
            float fCellHeight;
            fCellWidth = rectGird.rect.width / cols;
            fCellHeight = rectGird.rect.height / rows;
            rectTransform.sizeDelta = new Vector2(fCellWidth, fCellHeight);
        }
    }

    private void splitTexture2DToSprites()
    {
        int spriteIndex = 0;
        // Integer division drops the remainder: a 1000-pixel texture split into 3 gives 333-pixel
        // cells.
        float fCellHeight = texture2D.height / rows;
        float fCellWidth = texture2D.width / cols;

        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < cols; j++)
            {
                // Sprite rects start at the texture's bottom-left, so sprite 0 is the bottom-left
                // piece and index grows along each row, then upward.
                spriteAr[spriteIndex++] =
                    Sprite.Create(
                        texture2D,
                        new Rect(j * fCellWidth, i * fCellHeight, fCellWidth, fCellHeight),
                        new Vector2(0.5f, 0.5f), 100);
            }
        }
    }

    private void setPuzzleSprite()
    {
        for (int i = 0; i < puzzleCount; i++)
        {
            gameObjectPuzzles[i].SetActive(true);
            puzzleImages[i].sprite = spriteAr[i];

            Color tempColor;
            tempColor = puzzleImages[i].color;
            // Restores full opacity on a piece that was the transparent blank in an earlier round.
            if (tempColor.a == 0)
            {
                tempColor.a = 1;
                puzzleImages[i].color = tempColor;
            }

            // The last piece is made fully transparent and acts as the blank.
            if (i == (puzzleCount - 1))
            {
                tempColor.a = 0;
                puzzleImages[i].color = tempColor;
            }
        }
        rangePuzzles();
    }


    private void rangePuzzles()
    {
        GameObject temp;
        int count = (puzzleCount - 1) / 2 * 2; //偶數次交換，空格在原位時才解得開
        for (int j = 0; j < count; j++)
        {
            // The int overload of Random.Range excludes its upper bound, so idx runs from 0 to
            // puzzleCount-2 and the blank slot is never swapped.
            int idx = Random.Range(0, puzzleCount - 1);
            // Rerolling until idx differs from j makes every iteration a real transposition, which
            // the swap-parity rule depends on.
            while (idx == j)
            {
                idx = Random.Range(0, puzzleCount - 1);
            }
            temp = gameObjectPuzzles[j];
            gameObjectPuzzles[j] = gameObjectPuzzles[idx];
            gameObjectPuzzles[idx] = temp;

        }
    }

    private void placeSpriteCells()
    {
        int count = 0;



        // Counts pieces the shuffle left in their home slot, the blank included.
        for (int i = 0; i < puzzleCount; i++) {
            if (i.ToString() == gameObjectPuzzles[i].name)
            {
                winCount++;
            }
        }

        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < cols; j++)
            {
                cellSize = new Vector2(rectGird.rect.width / cols, rectGird.rect.height / rows);
                // Offset to the center of the first cell: for a 600-wide rect at 3 columns, -300 +
                // 100 = -200, giving column centers at -200, 0 and 200 from the grid position.
                gridOffset.x = -(rectGird.rect.width / 2) + (cellSize.x / 2);
                gridOffset.y = -(rectGird.rect.height / 2) + (cellSize.y / 2);


                // Row i increases upward, matching the sprite order, so slot 0 is bottom-left.
                Vector2 gridPosition = new Vector2(j * cellSize.x + gridOffset.x + this.transform.position.x,
                    i * cellSize.y + gridOffset.y + this.transform.position.y);
                gameObjectPuzzles[count].transform.position = gridPosition;
                count++;
            }
        }
    }


    public void onMovePuzzle(FingerAndMouseMove.Direction direction)
    {
        
        // Input is ignored while a move tween or border shake is running; this also keeps
        // whiteIndex stable for the completion callback.
        if (puzzles_DoMove || shake) return;
        int startIndex = whiteIndex;
        switch (direction)
        {
            case FingerAndMouseMove.Direction.Up:

                // Up moves the blank one row down (index - cols), so the piece below it slides up;
                // past the bottom row the index is restored and the grid shakes.
                whiteIndex = whiteIndex - cols;
                if (whiteIndex < 0)
                {
                    whiteIndex = whiteIndex + cols;
                    borderShake();
                    return;
                }
                break;
            case FingerAndMouseMove.Direction.Down:
                whiteIndex = whiteIndex + cols;
                
                if (whiteIndex > (puzzleCount - 1))
                {
                    whiteIndex = whiteIndex - cols;
                    borderShake();
                    return;
                }
                break;
            case FingerAndMouseMove.Direction.Right:
                // Right moves the blank one slot left, so it is refused when the blank is already
                // in column 0.
                if ((whiteIndex % cols) == 0)
                {
                    borderShake();
                    return;
                }
                 whiteIndex--;
                break;
            case FingerAndMouseMove.Direction.Left:
                // Left moves the blank one slot right; landing on a multiple of cols means it
                // wrapped past the right edge, e.g. at 3 columns, 2 → 3.
                whiteIndex++;
                if ((whiteIndex % cols) == 0)
                {
                    whiteIndex--;
                    borderShake();
                    return;
                }
                break;
        }

        var gameObjectWhite = gameObjectPuzzles[startIndex];
        var gameObjectchange = gameObjectPuzzles[whiteIndex];

        Vector2 whiteVector = gameObjectWhite.transform.localPosition;
        Vector2 changeVector = gameObjectchange.transform.localPosition;

        // The blank jumps instantly to the neighbour's spot while the neighbour slides into the
        // blank's old spot.
        gameObjectWhite.transform.localPosition = changeVector;

        puzzles_DoMove = true;
        AudioManager.playSE(4);
        gameObjectchange.transform.
            DOLocalMove(whiteVector, 0.2f).SetEase(Ease.InOutBack).
            OnComplete(() => {

                // The array swap waits until the tween ends, so slots and visible positions change
                // together.
                gameObjectPuzzles[startIndex] = gameObjectchange;
                gameObjectPuzzles[whiteIndex] = gameObjectWhite;
                checkWin(startIndex, whiteIndex);
                puzzles_DoMove = false;
            });
    }

    private void checkWin(int startIndex, int whiteIndex)
    {
        string checkWhite = whiteIndex.ToString();
        string checkStart = startIndex.ToString();
        bool bWasInPlace = false;
        bool bNowInPlace = false;

        // After the swap, gameObjectPuzzles[startIndex] is the piece that moved. If its name is
        // whiteIndex it has just left its home slot; if its name is startIndex it has just arrived
        // there. The blank is never examined, so its count from placeSpriteCells stays as it is.
        if (gameObjectPuzzles[startIndex].name == checkWhite)
        {
            bWasInPlace = true;
        }
        else if (gameObjectPuzzles[startIndex].name == checkStart)
        {
            bNowInPlace = true;
        }
        if (bWasInPlace == false & bNowInPlace == true)
        {
            winCount++;

        }
        else if (bWasInPlace == true & bNowInPlace == false)
        {
            winCount--;
        }
        // A win needs every slot to match, blank included, e.g. 9 for 3×3.
        if (winCount == (rows * cols))
        {
            winManger.winnerShow();

        }
    }

    private void borderShake()
    {
        // The flag prevents overlapping shakes, and onMovePuzzle rejects moves until the shake
        // completes.
        if (shake == false)
        {
            shake = true;
            transform.DOShakePosition(0.5f, 10, 10, 90, false).OnComplete(() => {
                shake = false;
            });
        }
    }

    public void onSetCGTexture2D(Texture2D texture2D)
    {
        this.texture2D = texture2D;
    }

}
