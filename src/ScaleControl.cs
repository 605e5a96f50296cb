/*
 * Animates a weighing scale. SetWeight turns a weight from 0 to 4 into a needle angle and a tray
 * position, tweens both over 0.8 seconds, and plays a sound whose volume follows the weight.
 * Tweens still running are killed first, so a new weight takes over from wherever the needle and
 * tray are. Start and ResetWeight both set weight 0.
 */
using UnityEngine;
using DG.Tweening;

public class ScaleControl : MonoBehaviour
{
    [SerializeField] public float CurrentWeight;
    [SerializeField] private Transform NeedleTransform;
    [SerializeField] private Transform TrayTransform;
    [SerializeField] private Transform TrayBottomPos;
    [SerializeField] private Transform TrayTopPos;
    [SerializeField] private AnimationCurve outElastic;

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip downSound;
    [SerializeField] private AudioClip upSound;


    private Tween needleTween;
    private Tween trayTween;


    private float weightToNeedleAngle(float weight)
    {
        // Maps 0 to 80 degrees and 4 to -80, clamping beyond; weight 1 gives (1 - 0.25) * 160 - 80
        // = 40.
        return (1f - Mathf.Clamp(weight,0f,4f) / 4f) * 160 - 80;
    }

    private Vector3 GetTrayPos(float weight)
    {
        // Vector3.Lerp clamps its factor, so weights outside 0 to 4 stop at a marker; weight 2
        // lands halfway.
        return Vector3.Lerp(TrayTopPos.localPosition, TrayBottomPos.localPosition, weight / 4f);
    }


    public void SetWeight(float weight)
    {
        // Both tweens are always created together, so checking one covers both.
        if (needleTween != null) 
        {
            needleTween.Kill();
            trayTween.Kill();
        }

        float targetAngle = weightToNeedleAngle(weight);



        needleTween = NeedleTransform.DORotate(new Vector3(0, 0, targetAngle), .8f);
        trayTween = TrayTransform.DOLocalMove(GetTrayPos(weight), .8f);

        if (weight != CurrentWeight)
        {
            // Adding 3 plays downSound at 0.75; returning to 0 plays upSound at the volume of the
            // weight removed.
            if (weight > 0)                    
                audioSource.PlayOneShot(downSound, weight / 4f);
            else
                audioSource.PlayOneShot(upSound, CurrentWeight / 4f);
        }


        // The end stops use a bounce; weights in between use the serialized curve.
        if (weight == 0 || weight == 4)
        {
            needleTween.SetEase(Ease.OutBounce);
            trayTween.SetEase(Ease.OutBounce);
        } else
        {
            needleTween.SetEase(outElastic);
            trayTween.SetEase(outElastic);
        }

        // Updated last so the sound branch above still sees the previous weight.
        CurrentWeight = weight;
    }


    public void ResetWeight()
    {
        SetWeight(0);
    }


    // Start is called before the first frame update
    void Start()
    {
        SetWeight(0);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
