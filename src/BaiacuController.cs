/*
 * Drives a fish that waits, swims to a start point, waits for a food that is selected and not
 * launched, then chases and eats it or gives up and leaves. Activate must run first, because it
 * supplies the two transforms and the GameLogic that Update and both exits use. Update moves
 * through a chain of flags (swimStart, then lookingForFood, then goingToFood, and after eating
 * goingAway), and each is set only when the previous stage ends. There are two ways out: SwinAway
 * tweens to goAwayTransform and destroys the object, while eating goes through Eats, GoAway and
 * GoingAway to a spinning exit to the right.
 */
using UnityEngine;
using DG.Tweening;

public class BaiacuController : MonoBehaviour
{
    public float screamTime = 3f;
    public float swimSpeed = 3f;
    public float timeWaiting = 5f;
    public float timeChasing = 12f;
    /// <summary>
    /// Keeps the inspector chase limit so it can be restored after a raised food lowers the limit
    /// to 7 seconds.
    /// </summary>
    float timeChasingOri;
    float timeWaitingCount = 0f;
    /// <summary>
    /// Seconds spent chasing. Both the raised-food and low-food branches of Update add to it, so
    /// time spent in one counts against the other's limit.
    /// </summary>
    float timeChasingCount = 0f;
    public GameObject foodTarget;
    GameObject newFoodTarget;
    bool swimStart;
    public Transform startTransform;
    public Transform goAwayTransform;
    public AudioSource audioso;
    FoodController[] foods;
    public AudioClip scream;
    public AudioClip eatFood;
    bool goingToFood;
    bool goingAway;
    bool lookingForFood;
    CrabController crab;

    /// <summary>
    /// SelectFood only considers foods whose x is below this value.
    /// </summary>
    float maxXPos = 3f;

    Animator anim;

    GameLogic gl; 

    /// <summary>
    /// Point the fish swims to while the food is raised. gotUp records that a point has been
    /// picked, so it is not picked again every frame.
    /// </summary>
    Vector3 newTarget;
    bool gotUp;

    private void Awake() {
        anim = GetComponent<Animator>();
        crab = FindAnyObjectByType<CrabController>();
        timeChasingOri = timeChasing;
    }
    public void Activate(Transform startTrans, Transform goAwayTrans){
        startTransform = startTrans;
        goAwayTransform = goAwayTrans;
        gl = FindAnyObjectByType<GameLogic>();
        gl.MusicBaiacu(true);
        // Uses a string-based Invoke, so the fish stays where it is for screamTime seconds before
        // Update starts moving it.
        Invoke("SwimToStart", screamTime);
    }

    private void SwimToStart(){
        swimStart = true;
    }

    /// <summary>
    /// Takes the first food in reach that is selected and has equalD set. If foodTarget is still
    /// null after the scan, the fish leaves at once.
    /// </summary>
    private void SelectFood() {
        foods = FindObjectsOfType<FoodController>();
        for(int i = 0; i < foods.Length; i++){
            if(foods[i].transform.position.x < maxXPos){//verifica se a comida esta no campo de alcance do baiacu
               if(foods[i].selected){
                if(foods[i].equalD){
                            int lvl = FindAnyObjectByType<LevelSelectionControl>().level;
                                foodTarget = foods[i].gameObject;
                                if(lvl == 3){
                                    FindAnyObjectByType<TextBalloonsController>().BaiacuText(transform.position);
                                    gl.PauseBalloon(true);
                                }
                                goingToFood = true;
                                break;
                    }
                }
            }
        }
        if(foodTarget == null){
            SwinAway();
        }
    }

    private void GoAway(){
        print("GoAway");
        transform.localScale = new Vector3(1,1,1);
        gl.MusicBaiacu(false);
        // DOMove takes swimSpeed as its duration in seconds. With the default of 3, the fish sinks
        // to y -0.38 over 3 seconds, and GoingAway is invoked just as the tween ends.
        transform.DOMove(new Vector3(transform.position.x, -0.38f, transform.position.z), swimSpeed);
        Invoke("GoingAway", swimSpeed);
    }
    private void SwinAway(){
        transform.localScale = new Vector3(1,1,1);
        gl.MusicBaiacu(false);
        transform.DOMove(goAwayTransform.position, swimSpeed);
        // The tween and the Destroy delay use the same duration, so the object is removed as the
        // tween finishes.
        Destroy(this.gameObject, swimSpeed);
    }

    private void Eats(){
        audioso.clip= eatFood;
        audioso.Play();
        // Removes the copy without a collider that Update made when the fish reached the food.
        Destroy(newFoodTarget);
        GoAway();
    }
    private void GoingAway(){
        anim.SetTrigger("Floats");
        goingAway = true;
    }

    private void Update() {
        if(swimStart){
            transform.position = Vector3.MoveTowards(transform.position, startTransform.position, swimSpeed * Time.deltaTime);
            if(Vector3.Distance(transform.position, startTransform.position) < 0.2f){
                swimStart = false;
                lookingForFood = true;
            }
        } else if(lookingForFood){
                // Scans every FoodController each frame. The first one that is selected and not
                // launched becomes the target, and clearing lookingForFood stops this scan and the
                // wait timer.
                foods = FindObjectsOfType<FoodController>();
                    for(int i = 0; i < foods.Length; i++){
                            if(foods[i].selected){
                                if(!foods[i].hasLaunch){
                                foodTarget = foods[i].gameObject;
                                if(FindAnyObjectByType<LevelSelectionControl>().level == 3){
                                    FindAnyObjectByType<TextBalloonsController>().BaiacuText(transform.position);
                                    gl.PauseBalloon(true);
                                }
                                goingToFood = true;
                                lookingForFood = false;
                                break;
                            }
                        }
                }
                // The check runs before the increment. With timeWaiting 5, the fish swims away on
                // the first frame after a little more than 5 seconds without a match.
                if(timeWaitingCount > timeWaiting){
                    lookingForFood = false;
                    SwinAway();
                }
                timeWaitingCount += Time.deltaTime;
        }

        if(goingToFood){
            if(foodTarget == null){//se a comida foi destruida
                goingToFood = false;   
                // Cancels any pending Invoke calls on this component before the fish leaves.
                CancelInvoke();
                SwinAway();
                return;
            } else if(!foodTarget.GetComponent<FoodController>().selected || foodTarget.GetComponent<FoodController>().hasLaunch){
                goingToFood = false;   
                CancelInvoke();
                SwinAway();
            } else if(foodTarget.transform.position.y > -0.17f){

                if(!gotUp){
                    newTarget.x = foodTarget.transform.position.x + Random.Range(-2f,2f);
                    newTarget.y = foodTarget.transform.position.y - 1f;
                    timeChasing = 7f;
                    gotUp = true;
                }
                    // Vector2.MoveTowards drops z, so this assignment sets z to 0; the speed is
                    // twice swimSpeed. On arrival only x is picked again, around the food's
                    // current x, so the fish keeps patrolling beneath it.
                    transform.position = Vector2.MoveTowards(transform.position, newTarget, swimSpeed * Time.deltaTime * 2f);
                    if(Vector3.Distance(transform.position, newTarget) < 0.2f){
                        newTarget.x = foodTarget.transform.position.x + Random.Range(-2f, 2f);
                    }

                // Mirrors the sprite horizontally while the target lies to its right.
                if(transform.position.x < newTarget.x){
                    transform.localScale = new Vector3(-1,1,1);;
                } else{
                   transform.localScale = new Vector3(1,1,1);;
                }
                 // Example: after 4 s low and 3.1 s raised, the shared count is 7.1, which is
                 // above the raised limit of 7, so the fish leaves.
                 if(timeChasingCount > timeChasing){
                    goingToFood = false;
                    CancelInvoke();
                    SwinAway();
                }
                timeChasingCount += Time.deltaTime;
            } else{
                    // Resets so a new random point is picked if the food is raised again, and the
                    // chase limit is back to its own while the food is in reach.
                    gotUp = false;
                    timeChasing = timeChasingOri;
                    transform.position = Vector2.MoveTowards(transform.position, foodTarget.transform.position, swimSpeed * Time.deltaTime * 2f);
                    if(Vector3.Distance(transform.position, foodTarget.transform.position) < 0.2f){
                        // A copy with its CircleCollider2D disabled stands in for the food during
                        // the 0.4 s eating animation, so the original can be destroyed at once.
                        // Eats removes the copy.
                        newFoodTarget = Instantiate(foodTarget, foodTarget.transform.position, foodTarget.transform.rotation);
                        newFoodTarget.GetComponent<CircleCollider2D>().enabled = false;
                        crab.CrabTucano8();
                        Destroy(foodTarget);
                        anim.SetTrigger("Eats");
                        goingToFood = false;
                        Invoke("Eats",0.4f);
                    }

                if(transform.position.x < foodTarget.transform.position.x){
                    transform.localScale = new Vector3(-1,1,1);;
                } else{
                   transform.localScale = new Vector3(1,1,1);;
                }
                 if(timeChasingCount > timeChasing){
                    goingToFood = false;
                    CancelInvoke();
                    SwinAway();
                }
                timeChasingCount += Time.deltaTime;
            }
        }
        // Only GoingAway sets this. Translate moves along the fish's local right while it spins,
        // so it drifts on a curve until x passes 11 and the object is destroyed.
        if(goingAway){
            transform.Translate(Vector3.right * Time.deltaTime * swimSpeed);
            transform.Rotate(Vector3.back * Time.deltaTime * swimSpeed * 5);
            if(transform.position.x > 11){
                Destroy(this.gameObject);
            }
        }
    }
}
