using System.Collections.Generic;
using UnityEngine;

public class CartGoatAnimation : MonoBehaviour
{
    private List<AnimationClip> Clips = new List<AnimationClip>();
    Animator animator;
    
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        // Layer -1 plays the state on whichever layer holds it, from normalized time 0.
        GetComponent<Animator>().Play("New Animation", -1, 0.0f);

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
