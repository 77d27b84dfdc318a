/*
 * Sets up a tutorial nest bird that shows a fraction on sliced shader sprites, spawns a divisor
 * object above itself, and swaps itself for a flying bird once food reaches it. Awake runs
 * Initiate with fixed values (single bird, denominator 4, numerator 1), so the tutorial always
 * starts as a quarter. Initiate writes the slice and missing-arc values to the materials and hands
 * the same fraction to the spawned NestDivisorController. When a collider tagged Food enters, the
 * food and this bird are destroyed, the divisor is set to a full 4/4, and the detached
 * birdFlyingObj takes over through BirdFlyingTutorial.Iniciate.
 */
using DG.Tweening;
using UnityEngine;

public class BirdControllerTutorial : MonoBehaviour
{
    public bool isSingle;

    public int denominator;
    public int numerator1;
    public int numerator2;

    public SpriteRenderer[] slicesSpriteRenderer;
    public SpriteRenderer[] missingSlicesSpriteRenderer;

    public Transform foodPos;

    public GameObject birdDivisorSingle;
    public GameObject birdDivisorDouble;
    /// <summary>
    /// Vertical distance above the bird where the divisor object is spawned.
    /// </summary>
    public float divisorOffset = 1.8f;

    public NestDivisorController nestDController;

    TimeController sunC;
    RightSound rS;

    /// <summary>
    /// Set when food is caught, just before this object is destroyed.
    /// </summary>
    public bool birdFull = false;

    private void Awake()
    {
        Initiate(true, 4, 1, 0);
    }

    /// <summary>
    /// Must run before the trigger or BirdSoundCry is used, since it caches the BirdSound and
    /// creates nestDController. The angle arithmetic is integer division, so a denominator of 0
    /// throws and the results are truncated.
    /// </summary>
    public void Initiate(bool ifIsSingle, int bDenominator, int bNumerator1, int bNumerator2)
    {
        birdSound = FindAnyObjectByType<BirdSound>();
        birdSoundCooldownTimer = birdSoundCooldown;
        rS = FindAnyObjectByType<RightSound>();

        isSingle = ifIsSingle;

        denominator = bDenominator;
        numerator1 = bNumerator1;
        numerator2 = bNumerator2;

        slicesSpriteRenderer[0].material.SetFloat("_Slices_Number", denominator);
        // Rotation is half a slice as an integer: 360 / 4 / 2 = 45 degrees for quarters.
        slicesSpriteRenderer[0].material.SetFloat("_Slices_Rotation", 360 / denominator / 2);

        // The arc is 360 minus the arc of the missing slices: with denominator 4 and numerator 1,
        // 360 - 90 * 3 = 90 degrees.
        missingSlicesSpriteRenderer[0].material.SetFloat("_Arc1", 360 - (360 / denominator * (denominator - numerator1)));

        
        // Single birds use only index 0 of each renderer array; double birds also fill index 1
        // with numerator2, so both arrays need two entries then.
        if (isSingle)
        {
            GameObject g = Instantiate(birdDivisorSingle, new Vector3(transform.position.x, transform.position.y + divisorOffset, transform.position.z), Quaternion.identity);
            nestDController = g.GetComponent<NestDivisorController>();

            nestDController.SetSingle(denominator, numerator1);
        }
        else
        {
            slicesSpriteRenderer[1].material.SetFloat("_Slices_Number", denominator);
            slicesSpriteRenderer[1].material.SetFloat("_Slices_Rotation", 360 / denominator / 2);

            missingSlicesSpriteRenderer[1].material.SetFloat("_Arc1", 360 - (360 / denominator * (denominator - numerator2)));
            
            // The double divisor takes the bird's rotation, while the single one uses identity.
            GameObject g = Instantiate(birdDivisorDouble, new Vector3(transform.position.x, transform.position.y + divisorOffset, transform.position.z), transform.rotation);
            nestDController = g.GetComponent<NestDivisorController>();

            // Both sides set invert; only birds at x >= 0 also call RotateDouble.
            if(transform.position.x < 0)
            {
                nestDController.invert = true;
            }
            else
            {
                nestDController.invert = true;
                nestDController.RotateDouble();
            }

            nestDController.SetDouble(denominator, numerator1, numerator2);
        }
    }

    public float birdSoundCooldown = 1.7f;
    public float birdSoundRandom = 50;
    float birdSoundCooldownTimer;
    float birdSoundTimer;
    public bool askingForFood = false;
    private BirdSound birdSound;
    public Animator[] anim;
    public void BirdSoundCry()
    {
        // Cries only when the shared BirdSound allows it; every animator in anim gets the Cry
        // trigger, and the sound played depends on isSingle.
        if (birdSound.canPlay)
        {
            for (int i = 0; i < anim.Length; i++)
            {
                anim[i].SetTrigger("Cry");
            }
            birdSound.PlayBirdSound(isSingle);
        }
    }

    public GameObject birdFlyingObj;
    public Transform bird1;
    public Transform bird2;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Food"))
        {
            Destroy(collision.gameObject);

            birdFull = true;
            // The divisor is shown as full, four of four, before the bird leaves.
            nestDController.SetSingle(4, 4);

            birdFlyingObj.SetActive(true);
            // Unparenting keeps the flying bird alive when this object is destroyed below, since
            // Unity destroys children with their parent.
            birdFlyingObj.transform.parent = null;
            // The isRight and isFirstDouble flags are both passed as true.
            birdFlyingObj.GetComponent<BirdFlyingTutorial>().Iniciate(isSingle, true, true);

            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
