/*
 * Shows a line of dialogue in a box laid out on a grid of square cells, with the cell size taken
 * from the rendered text height, and then animates it. The border is drawn top, right, bottom,
 * then left, and after that the text is uncovered one row at a time. ShowText calls SetText, which
 * picks a SettingSet by the shared static character set, measures the text, and sizes the
 * background, border masks and text masks. StartAnimation then activates those objects, blocks the
 * pause menu and runs the coroutine, which sets AnimationFinished when it is done. End hides the
 * box and clears the text, and while debug is set Update redoes the layout every frame and shows a
 * frozen partial state.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using Manager = Assets.Scripts.Manager;

public class ClassicDialogueBox : MonoBehaviour
{
    /// <summary>
    /// Chooses which SettingSet SetText applies. The choice is stored in a static field, so one
    /// SetCharacterSet call affects every box.
    /// </summary>
    public enum CharacterSet
    {
        LATIN,
        ASIAN
    }

    /// <summary>
    /// One layout preset. SetAdjustments copies its first six values onto the public tuning fields
    /// and its last two onto the text component.
    /// </summary>
    [System.Serializable]
    public struct SettingSet {
        public float yOffset;
        public float xOffset;
        public float lastLineExtra;
        public float firstLineExtra;
        public float backgroundDisplacementX;
        public float backgroundDisplacementY;
        public float lineSpacing;
        public float fontSize;
    }
    
    /// <summary>
    /// Set to false when an animation starts and to true only after the last text row has been
    /// uncovered. End does not change it.
    /// </summary>
    public bool AnimationFinished { get; private set; }

    public bool debug;
    [Header("References")]
    public Translator translator;
    public TMP_Text text;
    public Transform background;
    public RandomLoopedSound randomLoopedSound;
    [Header("Main masks")]
    public Transform hiddenTextMask;
    public Transform growingLineMask;
    [Header("Borders")]
    public Transform topBorderMask;
    public Transform rightBorderMask;
    public Transform bottomBorderMask;
    public Transform leftBorderMask;
    [Header("Animation")]
    [Range(20, 200)]
    public float animationSpeed;
    [Header("Adjustment")]
    [Range(-0.1f, -0.3f)]
    public float yOffset;
    [Range(-0.1f, 0.1f)]
    public float xOffset;
    [Range(0f, 0.5f)]
    public float lastLineExtra;
    [Range(-0.1f, 0.3f)]
    public float firstLineExtra;
    [Range(-0.5f, 0.5f)]
    public float backgroundDisplacementX;
    [Range(-0.5f, 0.5f)]
    public float backgroundDisplacementY;
    [Header("Settings")]
    public SettingSet latinCharacterSettings;
    public SettingSet asianCharacterSettings;

    /// <summary>
    /// Grid rows: twice the text line count minus one. One text line gives 1 row and three text
    /// lines give 5 rows.
    /// </summary>
    private int lineCount;
    private int columnCount;
    /// <summary>
    /// Side length of one grid cell in local units, derived from the text height in SetText.
    /// </summary>
    private float squareSize;

    /// <summary>
    /// Static, so the value is shared by all instances and survives between lines.
    /// </summary>
    private static CharacterSet currentCharacterSet;

    public static void SetCharacterSet(CharacterSet set)
    {
        currentCharacterSet = set;
    }

    void SetAdjustments(SettingSet settings)
    {
        yOffset = settings.yOffset;
        xOffset = settings.xOffset;
        lastLineExtra = settings.lastLineExtra;
        firstLineExtra = settings.firstLineExtra;
        backgroundDisplacementX = settings.backgroundDisplacementX;
        backgroundDisplacementY = settings.backgroundDisplacementY;
        text.lineSpacing = settings.lineSpacing;
        text.fontSize = settings.fontSize;
    }

    /// <summary>
    /// The order matters: SetText must compute lineCount, columnCount and squareSize before the
    /// coroutine started by StartAnimation reads them.
    /// </summary>
    public void ShowText(string line)
    {
        SetText(line);
        StartAnimation();
    }

    void SetText(string line)
    {
        // Any other value leaves the tuning fields as they were from the previous line.
        switch(currentCharacterSet)
        {
            case CharacterSet.LATIN:
                SetAdjustments(latinCharacterSettings);
                break;
            case CharacterSet.ASIAN:
                SetAdjustments(asianCharacterSettings);
                break;
        }

        text.text = line;
        translator.RefreshKey();
        translator.Translate();
        // Rebuilds textInfo and textBounds immediately, after the translator calls, so the counts
        // and sizes read below describe the final text rather than the previous one.
        text.ForceMeshUpdate();
        lineCount = (text.textInfo.lineCount * 2) - 1;
        Vector3 textBoundsSize = text.textBounds.size;
        textBoundsSize.y += firstLineExtra;
        text.rectTransform.localPosition = new Vector3(text.rectTransform.localPosition.x, -firstLineExtra, text.rectTransform.localPosition.z);
        // Example: bounds height 0.8, firstLineExtra 0.1, lastLineExtra 0.15 and 3 rows give (0.9
        // - 0.15) / 3 = 0.25.
        squareSize = (textBoundsSize.y - lastLineExtra) / (lineCount);
        // Rounded up so the grid covers the full text width. A width of 2.1 with cells of 0.25
        // gives 8.4, so 9 columns.
        columnCount = Mathf.CeilToInt(textBoundsSize.x / squareSize);
        // Adds a one-cell margin on each side for the border. With 9 columns, 3 rows and cells of
        // 0.25, the scale is 2.75 by 1.25.
        background.localScale = new Vector3((columnCount + 2) * squareSize, (lineCount + 2) * squareSize, 1);
        background.localPosition = new Vector3(text.textBounds.center.x + backgroundDisplacementX, text.textBounds.center.y + backgroundDisplacementY, background.localPosition.z);
        SetBorderMasks();
        // Places the text masks on the first row so that all text starts covered when the object
        // is reactivated.
        SetMasks(1);
        // Kept hidden until StartAnimation switches it back on.
        text.gameObject.SetActive(false);
    }

    void StartAnimation()
    {
        text.gameObject.SetActive(true);
        background.gameObject.SetActive(true);
        growingLineMask.gameObject.SetActive(true);
        hiddenTextMask.gameObject.SetActive(true);
        topBorderMask.parent.gameObject.SetActive(true);
        randomLoopedSound.enabled = true;
        AnimationFinished = false;
        // Pausing is blocked for the whole animation and stays blocked until End sets this back.
        Manager.Singleton<PauseManager>.Instance.PauseMenuAvailable = false;
        StartCoroutine(AnimationCoroutine());
    }

    public void End()
    {
        // The text object is left active but holding an empty string, while the background, the
        // masks and the border group are hidden.
        text.gameObject.SetActive(true);
        text.text = string.Empty;
        text.ForceMeshUpdate();
        background.gameObject.SetActive(false);
        growingLineMask.gameObject.SetActive(false);
        hiddenTextMask.gameObject.SetActive(false);
        topBorderMask.parent.gameObject.SetActive(false);
        Manager.Singleton<PauseManager>.Instance.PauseMenuAvailable = true;
    }

    /// <summary>
    /// The whole coroutine shares one lastSquareRevealingTime across four border phases and the
    /// text phase. Each step advances by the whole number of intervals that have elapsed, so a slow
    /// frame uncovers several cells at once. For example, at speed 50 a 0.05 s frame gives
    /// (int)(0.05 / 0.02) = 2 cells. Resetting the timestamp to Time.time drops the leftover
    /// fraction.
    /// </summary>
    IEnumerator AnimationCoroutine()
    {
        float lastSquareRevealingTime = Time.time;
        int revealedSquares = 0;

        // The top border mask shrinks as revealedSquares climbs toward columnCount + 2. The mask
        // length is columnCount + 2 - revealedSquares cells, clamped so it never goes negative.
        while (revealedSquares < columnCount + 2)
        {
            if (Time.time >= lastSquareRevealingTime + (1 / animationSpeed))
            {
                int squaresPassed = (int)((Time.time - lastSquareRevealingTime) / (1 / animationSpeed));
                revealedSquares = Mathf.Clamp(revealedSquares + squaresPassed, 0, columnCount + 2);
                topBorderMask.localScale = new Vector3((columnCount + 2 - revealedSquares) * squareSize, squareSize);
                lastSquareRevealingTime = Time.time;
            }

            yield return null;
        }

        topBorderMask.localScale = new Vector3(0, squareSize);
        revealedSquares = 0;

        // The right side is measured in rows, lineCount + 1 cells.
        while (revealedSquares < lineCount + 1)
        {
            if (Time.time >= lastSquareRevealingTime + (1 / animationSpeed))
            {
                int squaresPassed = (int)((Time.time - lastSquareRevealingTime) / (1 / animationSpeed));
                revealedSquares = Mathf.Clamp(revealedSquares + squaresPassed, 0, lineCount + 1);
                rightBorderMask.localScale = new Vector3((lineCount + 1 - revealedSquares) * squareSize, squareSize);
                lastSquareRevealingTime = Time.time;
            }

            yield return null;
        }

        rightBorderMask.localScale = new Vector3(0, squareSize);
        revealedSquares = 0;

        while (revealedSquares < columnCount + 1)
        {
            if (Time.time >= lastSquareRevealingTime + (1 / animationSpeed))
            {
                int squaresPassed = (int)((Time.time - lastSquareRevealingTime) / (1 / animationSpeed));
                revealedSquares = Mathf.Clamp(revealedSquares + squaresPassed, 0, columnCount + 1);
                bottomBorderMask.localScale = new Vector3((columnCount + 1 - revealedSquares) * squareSize, squareSize);
                lastSquareRevealingTime = Time.time;
            }

            yield return null;
        }

        bottomBorderMask.localScale = new Vector3(0, squareSize);

        revealedSquares = 0;

        // The left side finishes after lineCount cells and closes the border.
        while (revealedSquares < lineCount)
        {
            if (Time.time >= lastSquareRevealingTime + (1 / animationSpeed))
            {
                int squaresPassed = (int)((Time.time - lastSquareRevealingTime) / (1 / animationSpeed));
                revealedSquares = Mathf.Clamp(revealedSquares + squaresPassed, 0, lineCount);
                leftBorderMask.localScale = new Vector3((lineCount - revealedSquares) * squareSize, squareSize);
                lastSquareRevealingTime = Time.time;
            }

            yield return null;
        }

        leftBorderMask.localScale = new Vector3(0, squareSize);

        // For each row, SetMasks moves the growing mask onto that row and shrinks the hidden mask
        // to cover only the rows below it. The growing mask is then shortened until currentColumn
        // reaches columnCount. Columns start at 1, so a grid one column wide skips the inner loop.
        int currentLine = 1;

        while (currentLine <= lineCount)
        {
            SetMasks(currentLine);
            int currentColumn = 1;

            while (currentColumn < columnCount)
            {
                if (Time.time >= lastSquareRevealingTime + (1 / animationSpeed))
                {
                    int squaresPassed = (int)((Time.time - lastSquareRevealingTime) / (1 / animationSpeed));
                    currentColumn = Mathf.Clamp(currentColumn + squaresPassed, 0, columnCount);
                    // The remaining mask width is in cells: with 9 columns and currentColumn 4,
                    // five cells stay covered.
                    growingLineMask.localScale = new Vector3(squareSize * (columnCount - currentColumn), squareSize);
                    lastSquareRevealingTime = Time.time;
                }

                yield return null;
            }

            currentLine++;
        }

        // The looping sound plays through every phase and is switched off only here.
        randomLoopedSound.enabled = false;
        AnimationFinished = true;
    }

    /// <summary>
    /// Each mask is sized with its length on local x and one cell on y. The top and right masks are
    /// anchored on the right edge at columnCount * squareSize, and the bottom and left masks at the
    /// left edge. The top and left masks sit at yOffset, and the right and bottom masks sit
    /// lineCount cells lower.
    /// </summary>
    void SetBorderMasks()
    {
        topBorderMask.localScale = new Vector3((columnCount + 1) * squareSize, squareSize);
        topBorderMask.localPosition = new Vector3(columnCount * squareSize + xOffset, yOffset, topBorderMask.localPosition.z);
        rightBorderMask.localScale = new Vector3((lineCount + 1) * squareSize, squareSize);
        rightBorderMask.localPosition = new Vector3(columnCount * squareSize + xOffset, -lineCount * squareSize + yOffset, rightBorderMask.localPosition.z);
        bottomBorderMask.localScale = new Vector3((columnCount + 1) * squareSize, squareSize);
        bottomBorderMask.localPosition = new Vector3(xOffset, -lineCount * squareSize + yOffset, bottomBorderMask.localPosition.z);
        leftBorderMask.localScale = new Vector3((lineCount + 1) * squareSize, squareSize);
        leftBorderMask.localPosition = new Vector3(xOffset, yOffset, leftBorderMask.localPosition.z);
    }

    void SetMasks(int currentLine)
    {
        // Covers the rows below currentLine. With 5 rows, row 2 leaves 3 rows hidden, and the last
        // row leaves a height of zero.
        hiddenTextMask.localScale = new Vector3(columnCount * squareSize, (lineCount - currentLine) * squareSize);
        hiddenTextMask.localPosition = new Vector3((columnCount * squareSize) / 2 + xOffset, -(lineCount) * squareSize + yOffset, hiddenTextMask.localPosition.z);

        growingLineMask.localScale = new Vector3(columnCount * squareSize, squareSize);
        // Odd rows put the mask at the right edge, rotated 180 degrees, and even rows put it at
        // the left edge, so consecutive rows shrink toward opposite sides. The vertical centre of
        // row n is -(n - 1) * squareSize - squareSize / 2.
        growingLineMask.localPosition = new Vector3((currentLine % 2 == 0 ? 0 : columnCount * squareSize) + xOffset, -(currentLine - 1) * squareSize - (squareSize / 2) + yOffset, growingLineMask.localPosition.z);
        growingLineMask.localRotation = Quaternion.Euler(0, 0, currentLine % 2 == 0 ? 0 : 180);
    }

    /// <summary>
    /// While debug is set, the layout is recomputed every frame from the current text without
    /// ForceMeshUpdate or a SettingSet. A fixed sample is then shown: the top border half drawn,
    /// the other borders complete and row 2 half uncovered, so the offsets can be tuned live.
    /// </summary>
    void Update()
    {
        if(debug)
        {
            lineCount = (text.textInfo.lineCount * 2) - 1;
            Vector3 textBoundsSize = text.textBounds.size;
            textBoundsSize.y += firstLineExtra;
            text.rectTransform.localPosition = new Vector3(text.rectTransform.localPosition.x, -firstLineExtra, text.rectTransform.localPosition.z);
            squareSize = (textBoundsSize.y - lastLineExtra) / (lineCount);
            columnCount = Mathf.CeilToInt(textBoundsSize.x / squareSize);
            background.localScale = new Vector3((columnCount + 2) * squareSize, (lineCount + 2) * squareSize, 1);
            background.localPosition = new Vector3(text.textBounds.center.x + backgroundDisplacementX, text.textBounds.center.y + backgroundDisplacementY, background.localPosition.z);
            SetBorderMasks();
            topBorderMask.localScale = new Vector3(columnCount * squareSize / 2, squareSize);
            rightBorderMask.localScale = new Vector3(0, squareSize);
            bottomBorderMask.localScale = new Vector3(0, squareSize);
            leftBorderMask.localScale = new Vector3(0, squareSize);
            SetMasks(2);
            growingLineMask.localScale = new Vector3(columnCount * squareSize / 2, squareSize);
            text.gameObject.SetActive(true);
            background.gameObject.SetActive(true);
            growingLineMask.gameObject.SetActive(true);
            hiddenTextMask.gameObject.SetActive(true);
            topBorderMask.parent.gameObject.SetActive(true);
        }
    }
}
