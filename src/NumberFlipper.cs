/*
 * Shows one digit or a blank face on a SpriteRenderer and switches faces with a vertical flip.
 * Start builds a sprite from each texture and shows the blank one. Each Set method records its
 * value in state and calls setSpriteAnimated, which squashes the transform's Y scale, swaps the
 * sprite at the midpoint and scales back up. A Set call is ignored while a flip runs or when its
 * value is already shown, so a request made mid-flip is dropped rather than queued.
 */
using UnityEngine;
using DG.Tweening;

public class NumberFlipper : MonoBehaviour
{
    [SerializeField] private Texture2D NumEmptyTex;
    [SerializeField] private Texture2D NumZeroTex;
    [SerializeField] private Texture2D NumOneTex;
    [SerializeField] private Texture2D NumTwoTex;
    [SerializeField] private Texture2D NumThreeTex;
    [SerializeField] private Texture2D NumFourTex;
    [SerializeField] private Texture2D NumFiveTex;
    [SerializeField] private Texture2D NumSixTex;
    [SerializeField] private Texture2D NumSevenTex;
    [SerializeField] private Texture2D NumEightTex;
    [SerializeField] private Texture2D NumNineTex;


    private Sprite emptySprite;
    private Sprite zeroSprite;
    private Sprite oneSprite;
    private Sprite twoSprite;
    private Sprite threeSprite;
    private Sprite fourSprite;
    private Sprite fiveSprite;
    private Sprite sixSprite;
    private Sprite sevenSprite;
    private Sprite eightSprite;
    private Sprite nineSprite;


    [SerializeField] private Transform MyTransform;
    [SerializeField] private SpriteRenderer MySpriteRenderer;

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip flipSound;

    private Sequence flipSeq;
    /// <summary>
    /// True from the start of a flip until its sequence completes; every Set method checks it
    /// before starting another flip.
    /// </summary>
    public bool animRunning;


    /// <summary>
    /// Uses the whole texture with a centred pivot, so the Y-scale flip shrinks the face toward its
    /// middle.
    /// </summary>
    private Sprite createSprite(Texture2D tex)
    {
        return Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
    }


    /// <summary>
    /// The Set methods depend on this having run in Start; before that their sprite fields are
    /// still null.
    /// </summary>
    private void refreshSprites()
    {
        emptySprite = createSprite(NumEmptyTex);
        zeroSprite = createSprite(NumZeroTex);
        oneSprite = createSprite(NumOneTex);
        twoSprite = createSprite(NumTwoTex);
        threeSprite = createSprite(NumThreeTex);
        fourSprite = createSprite(NumFourTex);
        fiveSprite = createSprite(NumFiveTex);
        sixSprite = createSprite(NumSixTex);
        sevenSprite = createSprite(NumSevenTex);
        eightSprite = createSprite(NumEightTex);
        nineSprite = createSprite(NumNineTex);
    }



    /// <summary>
    /// -2 matches no Set method, so the first call of any of them animates, SetEmpty included.
    /// </summary>
    private int state = -2;
    /// <summary>
    /// Length of each half of the flip, so a whole flip lasts 0.3 seconds.
    /// </summary>
    private float animDur = 0.15f;


    private void setSpriteAnimated(Sprite target)
    {
        if (flipSeq != null)
            flipSeq.Kill();

        animRunning = true;
        // The sound plays and animRunning clears only once the new face has scaled fully back up.
        flipSeq = DOTween.Sequence().OnComplete(() => { animRunning = false; audioSource.PlayOneShot(flipSound); });
        flipSeq.Append(MyTransform.DOScaleY(.01f, animDur).SetEase(Ease.OutCubic));
        // Runs between the two halves, while the face is squashed nearly flat, so the swap is
        // hidden.
        flipSeq.AppendCallback(() => { MySpriteRenderer.sprite = target; });
        flipSeq.Append(MyTransform.DOScaleY(1, animDur).SetEase(Ease.OutCubic));

    }


    public void SetEmpty()
    {
        // state changes before the flip begins, so a repeat call for the same value stays ignored
        // even after the flip ends.
        if (state != -1 && !animRunning)
        {
            state = -1;
            setSpriteAnimated(emptySprite);
        }
    }

    public void SetZero()
    {
        if (state != 0 && !animRunning)
        {
            state = 0;
            setSpriteAnimated(zeroSprite);
        }
    }

    public void SetOne()
    {
        if (state != 1 && !animRunning)
        {
            state = 1;
            setSpriteAnimated(oneSprite);
        }
    }

    public void SetTwo()
    {
        if (state != 2 && !animRunning)
        {
            state = 2;
            setSpriteAnimated(twoSprite);
        }
    }

    public void SetThree()
    {
        if (state != 3 && !animRunning)
        {
            state = 3;
            setSpriteAnimated(threeSprite);
        }
    }

    public void SetFour()
    {
        if (state != 4 && !animRunning)
        {
            state = 4;
            setSpriteAnimated(fourSprite);
        }
    }

    public void SetFive()
    {
        if (state != 5 && !animRunning)
        {
            state = 5;
            setSpriteAnimated(fiveSprite);
        }
    }

    public void SetSix()
    {
        if (state != 6 && !animRunning)
        {
            state = 6;
            setSpriteAnimated(sixSprite);
        }
    }

    public void SetSeven()
    {
        if (state != 7 && !animRunning)
        {
            state = 7;
            setSpriteAnimated(sevenSprite);
        }
    }

    public void SetEight()
    {
        if (state != 8 && !animRunning)
        {
            state = 8;
            setSpriteAnimated(eightSprite);
        }
    }

    public void SetNine()
    {
        if (state != 9 && !animRunning)
        {
            state = 9;
            setSpriteAnimated(nineSprite);
        }
    }





    // Start is called before the first frame update
    void Start()
    {
        refreshSprites();
        // Shows the blank face at once, with no flip or sound; state stays at -2.
        MySpriteRenderer.sprite = emptySprite;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
