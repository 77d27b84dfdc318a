/*
 * Controls a nest holding one or two birds, each shown as a pie with denominator slices and a
 * filled count held in numerator1 and numerator2. Initiate must run first: it finds the shared
 * controllers, sets the shader slice values and spawns a NestDivisorController that shows the same
 * fractions. Launched food that hits the trigger is accepted when its slice count matches and its
 * selected segments fit the gap left; otherwise it is reported as wrong. Once every pie is full,
 * Update replaces the nest with one or two BirdFlyingController objects. While askingForFood is
 * set, the birds cry on a cooldown.
 */
using UnityEngine;

public class BirdController : MonoBehaviour
{
    public bool isSingle;
    public int denominator;
    public int numerator1;
    public int numerator2;

    public SpriteRenderer[] slicesSpriteRenderer;
    public SpriteRenderer[] missingSlicesSpriteRenderer;

    public float divisorOffset = 1.8f;

    public Transform foodPos;
    public GameObject birdDivisorSingle;
    public GameObject birdDivisorDouble;
    public NestDivisorController nestDController;

    TimeController sunC;

    GameLogic gameLogic;

    RightSound rS;

    public bool birdFull;

    float birdSoundCooldownTimer;
    public float birdSoundCooldown = 1.7f;
    public float birdSoundRandom = 50f;
    float birdSoundTimer;

    public bool askingForFood;

    BirdSound birdSound; 

    public Animator[] anim;

    public GameObject birdFlyingObj;

    public Transform bird1, bird2;

    public void Initiate(bool ifIsSingle, int bDenominator, int bNumerator1, int bNumerator2){
        birdSound = FindAnyObjectByType<BirdSound>();
        // Starting the timer at the cooldown lets the first cry happen on the first frame that
        // askingForFood is set.
        birdSoundCooldownTimer = birdSoundCooldown;
        gameLogic = FindAnyObjectByType<GameLogic>();
        sunC = FindAnyObjectByType<TimeController>();
        rS = FindAnyObjectByType<RightSound>();
        isSingle = ifIsSingle;
        denominator = bDenominator;
        numerator1 = bNumerator1;
        numerator2 = bNumerator2;

        slicesSpriteRenderer[0].material.SetFloat("_Slices_Number", denominator);
        // Integer division is used throughout, so denominator must not be zero. For 7, each slice
        // counts as 51 degrees and the rotation is 25.
        slicesSpriteRenderer[0].material.SetFloat("_Slices_Rotation", 360/denominator/2);

        // The arc grows with the filled count. Example: denominator 4 and numerator1 1 give 360 -
        // 90 * 3 = 90, and a full pie gives 360.
        missingSlicesSpriteRenderer[0].material.SetFloat("_Arc1", 360 - ((360/denominator) * (denominator-numerator1)));

        if(!isSingle){
            slicesSpriteRenderer[1].material.SetFloat("_Slices_Number", denominator);
            slicesSpriteRenderer[1].material.SetFloat("_Slices_Rotation", 360/denominator/2);

            missingSlicesSpriteRenderer[1].material.SetFloat("_Arc1", 360 - ((360/denominator) * (denominator-numerator2)));
            GameObject newDiv = Instantiate(birdDivisorDouble, new Vector3(transform.position.x, transform.position.y + divisorOffset, transform.position.z), transform.rotation);
            nestDController = newDiv.GetComponent<NestDivisorController>();

            // Both sides set invert. Birds at x of 0 or more also call RotateDouble.
            if(transform.position.x < 0){
                nestDController.invert = true;
            }else{
                nestDController.invert = true;
                nestDController.RotateDouble();
            }
            nestDController.SetDouble(denominator, numerator1, numerator2);

        } else{
            GameObject newDiv = Instantiate(birdDivisorSingle, new Vector3(transform.position.x, transform.position.y + divisorOffset, transform.position.z), Quaternion.identity);
            nestDController = newDiv.GetComponent<NestDivisorController>();
            nestDController.SetSingle(denominator, numerator1);
        }
    }
    public void BirdSoundCry(){
        // Cries only while birdSound.canPlay is set, and triggers Cry on every animator in anim.
        if(birdSound.canPlay){
            for(int i = 0; i < anim.Length; ++i){ 
                anim[i].SetTrigger("Cry");
            }
            birdSound.PlayBirdSound(isSingle);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.CompareTag("Food")){
            GameObject foodColl = collision.gameObject;
            FoodController food = foodColl.GetComponent<FoodController>();
            if(!food.hasLaunch){//If the food hasnt launched
                return;
            }
            if(isSingle){
                // The food must have the same slice count as the bird, and its selected segments
                // must fit the remaining gap. Example: with denominator 4 and numerator1 1, three
                // selected segments fit (3 <= 3), so numerator1 becomes 4.
                if(food.slices == denominator && food.SelectedSegmentsN() <= denominator - numerator1){
                    numerator1 += food.SelectedSegmentsN();
                    missingSlicesSpriteRenderer[0].material.SetFloat("_Arc1", 360 - ((360/denominator) * (denominator-numerator1)));
                    Destroy(foodColl);
                    rS.Play();
                    nestDController.SetSingle(denominator, numerator1);
                } else{
                    sunC.WrongFood();
                    CheckIfAnotherBird(food.slices);
                    Destroy(foodColl);
                }
            } else{
                if(food.slices == denominator){
                    // Tries the fuller pie first and falls back to the other one. Example: with
                    // denominator 4, numerator1 3 and numerator2 1, a food of 2 does not fit the
                    // first pie (2 > 1) but fits the second (2 <= 3), so numerator2 becomes 3.
                    if(numerator1 >= numerator2){
                        if(food.SelectedSegmentsN() <= denominator - numerator1){
                            numerator1 += food.SelectedSegmentsN();
                            missingSlicesSpriteRenderer[0].material.SetFloat("_Arc1", 360 - ((360/denominator) * (denominator-numerator1)));
                            Destroy(foodColl);
                            rS.Play();
                            nestDController.SetDouble(denominator, numerator1, numerator2);
                        } else if(food.SelectedSegmentsN() <= denominator - numerator2){
                            numerator2 += food.SelectedSegmentsN();
                            missingSlicesSpriteRenderer[1].material.SetFloat("_Arc1", 360 - ((360/denominator) * (denominator-numerator2)));
                            Destroy(foodColl);
                            rS.Play();
                            nestDController.SetDouble(denominator, numerator1, numerator2);
                        } else{
                            // A food whose slice count matches but which fits neither pie counts
                            // as wrong, without checking the other bird.
                            sunC.WrongFood();
                            Destroy(foodColl);
                        }
                    } else{
                        if(food.SelectedSegmentsN() <= denominator - numerator2){
                            numerator2 += food.SelectedSegmentsN();
                            missingSlicesSpriteRenderer[1].material.SetFloat("_Arc1", 360 - ((360/denominator) * (denominator-numerator2)));
                            Destroy(foodColl);
                            rS.Play();
                            nestDController.SetDouble(denominator, numerator1, numerator2);
                        } else if(food.SelectedSegmentsN() <= denominator - numerator1){
                            numerator1 += food.SelectedSegmentsN();
                            missingSlicesSpriteRenderer[0].material.SetFloat("_Arc1", 360 - ((360/denominator) * (denominator-numerator1)));
                            Destroy(foodColl);
                            rS.Play();
                            nestDController.SetDouble(denominator, numerator1, numerator2);
                        } else{
                            sunC.WrongFood();
                            Destroy(foodColl);
                        }
                    }
                } else{
                    // A mismatched slice count counts as wrong and lets another bird with that
                    // denominator cry.
                    sunC.WrongFood(); 
                    CheckIfAnotherBird(food.slices);
                    Destroy(foodColl);
                }
            }
            // Runs for every launched food that hits, whether it was accepted or not.
            CheckIfFull();
        }
    }
    
    void CheckIfAnotherBird(int den){
        // Looks only at the first two entries of the array. If the first is not this bird it
        // checks that one; otherwise it checks the second, which then cries if its denominator
        // equals den.
        BirdController[] allBirds = FindObjectsOfType<BirdController>();
        if(allBirds.Length > 1){
            if(allBirds[0].gameObject != gameObject){
                if(allBirds[0].denominator == den){
                    print("Bird 1 cry");
                    allBirds[0].BirdSoundCry();
                }
            } else{
                if(allBirds[1].denominator == den){
                    print("Bird 2 cry");
                    allBirds[1].BirdSoundCry();
                }
            }
        }
    }

    /// <summary>
    /// Redraws the arcs and the divisor from the current numerators, then recomputes birdFull, for
    /// changes made from outside.
    /// </summary>
    public void UpdateSegments(){
        missingSlicesSpriteRenderer[0].material.SetFloat("_Arc1", 360 - ((360/denominator) * (denominator-numerator1)));
        if(!isSingle){
            missingSlicesSpriteRenderer[1].material.SetFloat("_Arc1", 360 - ((360/denominator) * (denominator-numerator2)));
            nestDController.SetDouble(denominator, numerator1, numerator2);
        } else{
            nestDController.SetSingle(denominator, numerator1);
        }
        CheckIfFull();
    }

    /// <summary>
    /// Fullness needs exact equality. The fit checks in OnTriggerEnter2D keep a numerator from
    /// passing the denominator.
    /// </summary>
    void CheckIfFull(){
        if(isSingle){
            if(numerator1 == denominator){
                birdFull = true;
            }else{
                birdFull = false;
            }
        } else{
            if(numerator1 == denominator && numerator2 == denominator){
                birdFull = true;
            } else{
                birdFull = false;
            }
        }
    }

    private void Update() {
        if(birdFull){
            // The count still includes this bird, because Destroy below only takes effect at the
            // end of the frame, so a count of 1 means this is the last bird.
            if(FindObjectsOfType<BirdController>().Length == 1){
                FindAnyObjectByType<TimeController>().SuperPauseTime(true);
            }
            if(isSingle){
                if(transform.position.x > 0){
                    // Instantiating under bird1 puts the copy at that child's pose. Clearing the
                    // parent keeps its world position and keeps it alive when this nest is
                    // destroyed. The second argument says whether the nest is on the right.
                    GameObject fly = Instantiate(birdFlyingObj, bird1);
                    fly.transform.parent = null;
                    fly.GetComponent<BirdFlyingController>().Iniciate(isSingle, true, true);
                    Destroy(this.gameObject);
                } else{
                    GameObject fly = Instantiate(birdFlyingObj, bird1);
                    fly.transform.parent = null;
                    fly.GetComponent<BirdFlyingController>().Iniciate(isSingle, false, true);
                    Destroy(this.gameObject);
                }
            } else{
                if(transform.position.x > 0){
                    GameObject fly = Instantiate(birdFlyingObj, bird1);
                    fly.transform.parent = null;
                    fly.GetComponent<BirdFlyingController>().Iniciate(isSingle, true, true);
                    // The second bird of a double starts from bird2 and passes false, so it takes
                    // the second flight path on its side.
                    GameObject fly2 = Instantiate(birdFlyingObj, bird2);
                    fly2.transform.parent = null;
                    fly2.GetComponent<BirdFlyingController>().Iniciate(isSingle, true, false);
                    Destroy(this.gameObject);
                }else{
                    GameObject fly = Instantiate(birdFlyingObj, bird1);
                    fly.transform.parent = null;
                    fly.GetComponent<BirdFlyingController>().Iniciate(isSingle, false, true);
                    GameObject fly2 = Instantiate(birdFlyingObj, bird2);
                    fly2.transform.parent = null;
                    fly2.GetComponent<BirdFlyingController>().Iniciate(isSingle, false, false);
                    Destroy(this.gameObject);
                }
            }
        }
        // With the default 1.7 s cooldown, a hungry bird cries at most once every 1.7 seconds. The
        // birdFull check stops the cry in the frame the nest is destroyed.
        birdSoundCooldownTimer += Time.deltaTime;
        if(askingForFood && !birdFull && birdSoundCooldownTimer >= birdSoundCooldown){
            BirdSoundCry();
            birdSoundCooldownTimer = 0;
        }
    }
}
