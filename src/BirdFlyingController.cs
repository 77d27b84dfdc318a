/*
 * Flies a bird from a full nest along a Cinemachine dolly cart and lands it, then tells GameLogic.
 * Iniciate must run before Update, since it sets the animator, the BirdSound and the cart. Single
 * birds use carts 0 and 1, and doubles use carts 2 to 5. Update waits for the animator to reach
 * Flying and then calls Fly once. Fly starts the cart and schedules Landed, and Landed schedules
 * Check, which sets landed and calls EatedFood.
 */
using UnityEngine;
using Cinemachine;

public class BirdFlyingController : MonoBehaviour
{
    [SerializeField]
    float speed1 = 4f;

    Animator animator;

    public Transform flyTransform, landTransform, spawnTransform;
    public CinemachineDollyCart cart;

    bool flew;
    public bool landed;

    bool check;

    GameLogic gameLogic;

    BirdSound birdSound;

    public void Iniciate(bool ifIsSingle, bool isRight, bool isFirstDouble){
        birdSound = FindAnyObjectByType<BirdSound>();
        animator = GetComponent<Animator>();
        BirdFlytransforms bF = FindObjectOfType<BirdFlytransforms>();
        if(ifIsSingle){
            if(isRight){
                // The transform arrays use index 0 and 1 for the right side and 2 and 3 for the
                // left, with 1 and 3 used for the second bird of a double.
                flyTransform = bF.birdsFlyTransforms[0];
                landTransform = bF.birdsLandTransforms[0];
                spawnTransform = bF.birdsSpawnTransforms[0];
                cart = bF.carts[0];
            } else{
                flyTransform = bF.birdsFlyTransforms[2];
                landTransform = bF.birdsLandTransforms[2];
                spawnTransform = bF.birdsSpawnTransforms[2];
                cart = bF.carts[1];
            }
        } else{
            if(isRight){
                if(isFirstDouble){
                    flyTransform = bF.birdsFlyTransforms[0];
                    landTransform = bF.birdsLandTransforms[0];
                    spawnTransform = bF.birdsSpawnTransforms[0];
                    cart = bF.carts[2];
                } else{                    
                    flyTransform = bF.birdsFlyTransforms[1];
                    landTransform = bF.birdsLandTransforms[1];
                    spawnTransform = bF.birdsSpawnTransforms[1];
                    cart = bF.carts[3];
                }
            } else{
                if(isFirstDouble){
                    flyTransform = bF.birdsFlyTransforms[2];
                    landTransform = bF.birdsLandTransforms[2];
                    spawnTransform = bF.birdsSpawnTransforms[2];
                    cart = bF.carts[4];
                } else{
                    flyTransform = bF.birdsFlyTransforms[3];
                    landTransform = bF.birdsLandTransforms[3];
                    spawnTransform = bF.birdsSpawnTransforms[3];
                    cart = bF.carts[5];
                }
            }
        }
    }

    void Fly(){ //toca som de passarinho cheio;
        birdSound.PlayBirdFull1();
        cart.m_Speed = speed1;
        // Landed is timed as path length over speed. Example: a path of 20 units at speed 4 gives
        // 5 seconds.
        Invoke("Landed", cart.m_Path.PathLength/speed1);
    }

    void Land(){
        Invoke("Landed", speed1);
    }

    void Landed(){ //toca som de passarinho pousando
        birdSound.PlayBirdFull2();
        animator.SetTrigger("Land");
        // Check runs 1.2 s after the landing trigger.
        Invoke("Check", 1.2f);
    }
    
    void Check(){//If reaches the table
        landed = true;
        gameLogic = FindAnyObjectByType<GameLogic>();
        gameLogic.EatedFood();
    }

    void Start()
    {

    }

    
    void Update()
    {
        
        if(!flew){ //pra evitar chamar Fly toda hora
            // Checks the state name on animator layer 0 only.
            if(animator.GetCurrentAnimatorStateInfo(0).IsName("Flying")){
                Fly();
                flew = true;
            }
        }

        if(flew){//anda de acordo com o path botado no inspector
            // Follows the cart's position every frame after takeoff, including after landing.
            transform.position =  cart.transform.position;
            // Turns the bird 180 degrees about y whenever the cart's forward points toward
            // negative x.
            if(cart.transform.forward.x > 0){
                transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
            } else{
                transform.rotation = Quaternion.Euler(new Vector3(0,180,0));
            }
        }
    }
}
