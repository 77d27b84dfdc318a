/*
 * Moves the fed tutorial bird along a Cinemachine dolly path and then ends the tutorial with the
 * win screen. Iniciate must run first, because Update reads the cached Animator every frame. Once
 * the animator reaches its Flying state, Fly starts the cart and schedules Landed for when the
 * path should be finished. From then on the bird copies the cart position each frame and faces
 * left or right by the cart's heading. Landed plays the landing sound and animation, and 1.2
 * seconds later Check marks the bird landed and asks TutorialManager for the win screen.
 */
using UnityEngine;
using DG.Tweening;
using Cinemachine;

public class BirdFlyingTutorial : MonoBehaviour
{
    private Animator animator;
    public Transform flyTransform;
    public Transform landTransform;
    public Transform spawnTransform;
    public CinemachineDollyCart cart;
    [SerializeField] private float speed1 = 4;

    bool flew = false;
    public bool landed = false;

    bool check = false;

    private GameLogic gameLogic;

    private BirdSound birdSound;

    public void Iniciate(bool ifIsSingle, bool isRight, bool isFirstDouble)
    {
        birdSound = FindAnyObjectByType<BirdSound>();
        animator = GetComponent<Animator>();
    }

    void Fly()
    {
        birdSound.PlayBirdFull1();
        cart.m_Speed = speed1;
        // Travel time is path length over speed; for example, a 20-unit path at speed 4 calls
        // Landed after 5 seconds.
        Invoke("Landed", cart.m_Path.PathLength / speed1);
    }

    void Land()
    {
        Invoke("Landed", speed1);
    }

    void Landed()
    {
        birdSound.PlayBirdFull2();
        animator.SetTrigger("Land");
        Invoke("Check", 1.2f);
    }

    private void Check()
    {
        landed = true;
        FindObjectOfType<TutorialManager>().WinScreen();
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (!flew)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Flying"))
            {
                Fly();
                flew = true;
            }
        }

        if (flew)
        {
            transform.position = cart.transform.position;

            // A positive x heading keeps the default rotation; otherwise the bird turns 180
            // degrees around y to mirror.
            if (cart.transform.forward.x > 0)
            {
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
            else
            {
                transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            }
        }
    }
}
