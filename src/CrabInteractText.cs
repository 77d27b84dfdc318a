using UnityEngine;

public class CrabInteractText : MonoBehaviour
{
    public Transform crabInteract;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
