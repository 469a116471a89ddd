/*
 * Moves an animal around the navmesh. Each wait is drawn with bounds 5 and 30 and drawn again
 * after every move. When the wait runs out, RandomWander sends the agent to a random reachable
 * point within WanderRadius. Meanwhile Update feeds the animator a normalised speed, and a random
 * idle animation index whenever the animal is nearly still after at least five seconds. Without a
 * NavMeshAgent the object stays put and the animator is never touched.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AnimalMove : MonoBehaviour
{
    List<AnimationClip> Clips = new List<AnimationClip>();
    Animator animator;
    private NavMeshAgent NavMeshAgent;
    private float WanderTimer;
    private float WanderRadius = 50;
    private float idleTimer = 0;
    private float animTimer = 0;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        NavMeshAgent = GetComponent<NavMeshAgent>();

        if(NavMeshAgent != null)
        {
            // Warp places the agent at the object's current position, so its navmesh state starts
            // where the object was placed.
            NavMeshAgent.Warp(this.transform.position);
        }

        WanderTimer = RandomNumberGenerator.RandomGenerator.Next(5, 30);
    }

    // Update is called once per frame
    void Update()
    {
        if(NavMeshAgent != null)
        {
            RandomWander();

            // Speed relative to the agent's top speed, e.g. velocity 1.75 with speed 3.5 gives
            // 0.5.
            animator.SetFloat("moveSpeed", NavMeshAgent.velocity.magnitude / NavMeshAgent.speed);

            animTimer += Time.deltaTime;
            if (animTimer >= 5)
            {
                // If the animal is still moving when the timer passes 5, animTimer keeps growing
                // and this check repeats every frame until it slows below 0.2.
                if (NavMeshAgent.velocity.magnitude < 0.2f)
                {
                    animator.SetFloat("idleAnim", RandomNumberGenerator.RandomGenerator.Next(0, 11));
                    animTimer = 0;
                }
            } 
        }
    }

    void RandomWander()
    {

        idleTimer += Time.deltaTime;

        if (idleTimer >= WanderTimer)
        {
            Vector3 newPos = RandomNavSphere(this.transform.position, WanderRadius, 1);
            NavMeshAgent.SetDestination(newPos);
            WanderTimer = RandomNumberGenerator.RandomGenerator.Next(5, 30);
            idleTimer = 0;
        }
    }

    Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
    {
        Vector3 randDirection = Random.insideUnitSphere * dist;
        randDirection += origin;
        NavMeshHit navHit;
        NavMesh.SamplePosition(randDirection, out navHit, dist, layermask);
        return navHit.position;
    }

}
