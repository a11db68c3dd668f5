/*
 * Moves a NavMesh agent between random points and, every frame, picks its animation clip and speed
 * from its current state. The static Alert flag, shared by every instance, switches between calm
 * wandering (walk, then idle) and fleeing. Under alert, Bear and Rhino first run for a random
 * period, then chase the player and start GamePlayController.OnGameOver once within 3 units. move
 * picks a destination and new clip indices, then clears isStop after a delay, and Update calls
 * move again whenever the agent nears its destination. The PlayerPrefs "CurrentSeries" value sets
 * how far destinations are sampled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class Animal : MonoBehaviour
{

    /// <summary>
    /// Static, so one value drives every Animal at once; each instance's Start sets it back to
    /// false for all of them.
    /// </summary>
    public static bool Alert;
    public enum Animals
        {
        Deer,
        Bear,
        Rhino,
        Rabit
    }

    public Animals TypeOfAnimal;
    Animation anim;
    public bool isStop = false;

    /// <summary>
    /// Update indexes walkAnim, runAnim and idleAnim directly with the random indices, so each
    /// array needs at least one entry.
    /// </summary>
    public string[] walkAnim; // Array of names of walking aniamtions clips
    public string[] runAnim; //Array of names of running animtaions clips

    public string[] idleAnim;// Array of names of idle animations clips

    public string attackAnim;
    public Vector3 currTarget; // Point where animal has to go to.
    public NavMeshAgent agent;
    NavMeshPath path;
    public Material[] Mats;
    public SkinnedMeshRenderer Skin;
    public GameObject player;
    GamePlayController GPC;
    /// <summary>
    /// Chosen with the int Random.Range, whose upper bound is exclusive, so each stays in
    /// 0..Length-1 of its array.
    /// </summary>
    int indexOfWalk = 0, indexOfRun = 0, indexOfIdle = 0;
    /// <summary>
    /// Set by searchingForShooterDelay; once true, an alerted Bear or Rhino stops running to
    /// sampled points and heads straight for the player.
    /// </summary>
    bool isDirectAlert = false;
    /// <summary>
    /// Start replaces this default with 30 in the "rifle" series or 15 in "shotgun", and getPos can
    /// change it again in "shotgun".
    /// </summary>
    public float walkRadius = 5.0f;

    // Use this for initialization
    void Start()
    {
        GPC = FindObjectOfType(typeof(GamePlayController)) as GamePlayController;
        if (PlayerPrefs.GetString("CurrentSeries") == "rifle")
        {
            walkRadius = 30.0f;
        }
        else if (PlayerPrefs.GetString("CurrentSeries") == "shotgun")
        {
            walkRadius = 15.0f;
        }
        agent = this.gameObject.GetComponent<NavMeshAgent>();

        agent.updateRotation = true;
        Alert = false;

        path = agent.path;
        player = GameObject.FindWithTag("Player");
        anim = GetComponent<Animation>();

        // Only deer get a random material from Mats in slot 0; Renderer.materials returns a copy,
        // so the array is edited and then assigned back.
        if (TypeOfAnimal.Equals(Animals.Deer))
        {
            Material[] tempMat = Skin.materials;
            tempMat[0] = Mats[Random.Range(0,Mats.Length)];
            Skin.materials = tempMat;
        }
        // Starts the first wander cycle; after this, Update starts each later cycle.
        StartCoroutine( move());
    }
	
   /// <summary>
   /// Adds a random offset inside a sphere of radius walkRadius to a centre point, then snaps it to
   /// the nearest NavMesh point within walkRadius. The centre is the animal, except in "shotgun"
   /// when the player is over 40 units away. The offset is scaled before walkRadius changes, so at
   /// 50 units away it stays within 15 of the player on that call, the sampling distance becomes
   /// 25, and the next call scales by 25.
   /// </summary>
   public Vector3 getPos( )
    {
        NavMeshHit hit; // Points on our nav mesh will be added to this variable as soon as they are found
        Vector3 randDirection =Random.insideUnitSphere * walkRadius;

        if (PlayerPrefs.GetString("CurrentSeries") == "rifle")
        {
           randDirection +=this.transform.position;
        }
        else if (PlayerPrefs.GetString("CurrentSeries") == "shotgun")
        {
            print("Distance : " + Vector3.Distance(player.transform.position, this.transform.position));
            if (Vector3.Distance(player.transform.position, this.transform.position) > 40)
            {
                walkRadius = 25.0f;
                randDirection += player.transform.position;
            }
            else
            {
                walkRadius = 15.0f;
                randDirection += this.transform.position;
            }
        }
        else
        {
            randDirection += this.transform.position;
        }
        // On failure hit.position is left at infinity, which move checks for.
        NavMesh.SamplePosition(randDirection, out hit, walkRadius, 1); // Pick random pos from our Unit Radius.
        Vector3 returnPos = hit.position;
        print("Getting pos again ");
        return returnPos;
    }

    /// <summary>
    /// Under alert, waits 2 s and then retargets; when calm, it rerolls the clips, walks to a new
    /// point and sets isStop after 5 s so Update plays idle.
    /// </summary>
    IEnumerator LetsChange()
    {
        if (Alert)
        {
            yield return new WaitForSeconds(2f);
            currTarget = getPos();
            agent.SetDestination(currTarget);
            
        }
        else
        {
            indexOfIdle = Random.Range(0, (idleAnim.Length));
            indexOfWalk = Random.Range(0, (walkAnim.Length));
            indexOfRun = Random.Range(0, (runAnim.Length));
            isStop = false;
            currTarget = getPos();
            agent.SetDestination(currTarget);
            yield return new WaitForSeconds(5f);
            isStop = true;
        }
    }

    /// <summary>
    /// Sets the new destination right away, but Update's calm branch has already set isStop, which
    /// holds speed at 0. The animal therefore idles through the 5 s wait (0.1 s under alert) and
    /// walks once isStop clears.
    /// </summary>
    IEnumerator move()
    {
        path =  new NavMeshPath();
        currTarget = getPos(); //lets get the targets position.
        // An infinite x means SamplePosition found no point, so it retries on the next frame.
        if (currTarget.x != Mathf.Infinity)  //MEasures infinity in floats.
        {
            // Clip indices are rerolled here, so each new leg can use a different walk, run and
            // idle clip.
            agent.SetDestination(currTarget);
            indexOfIdle = Random.Range(0, (idleAnim.Length));
            indexOfWalk = Random.Range(0, (walkAnim.Length));
            indexOfRun = Random.Range(0, (runAnim.Length));
            if (Alert)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                yield return new WaitForSeconds(5f);// lets wait a few seconds before it starts watching towards a new direction.
                
            }
            isStop = false;
        }
        else
        {
            // Waits one frame, then tries again with a fresh coroutine, since a failed sample
            // gives no usable destination.
            yield return null;
            StartCoroutine(move());
        }
    }

    void OnAlertReaction()
    {
       
    }
    /// <summary>
    /// Both bounds are ints, so the wait is a whole 5 to 14 seconds before the animal turns on the
    /// player.
    /// </summary>
    IEnumerator searchingForShooterDelay()
    {
        yield return new WaitForSeconds(Random.Range(5,15));
        isDirectAlert = true;
    }
    void Update()
    {

        if (Alert)
        {
            if (TypeOfAnimal.Equals(Animals.Bear) || TypeOfAnimal.Equals(Animals.Rhino))
            {
                agent.acceleration = 2f;
                // Runs every frame while alerted, so the speed is redrawn from 3 to 6 each frame.
                agent.speed = Random.Range(3.0f, 6.0f);
                if (!isDirectAlert)
                {
                    // Each time the run clip has to be started again, another delay coroutine
                    // starts too.
                    if (!anim.IsPlaying(runAnim[indexOfRun]))
                    {
                        anim.clip = anim.GetClip(runAnim[indexOfRun]);
                        anim.CrossFade(runAnim[indexOfRun]);
                        StartCoroutine(searchingForShooterDelay());
                    }

                    if (agent.remainingDistance < 2.0f)
                    {
                        StartCoroutine(move());
                    }
                }
                else
                {
                    // Retargets the player's current position every frame, so the agent tracks a
                    // moving player.
                    agent.SetDestination(player.transform.position);
                    if (Vector3.Distance(this.gameObject.transform.position, player.transform.position) < 3.0f)
                    {
                        // High acceleration with zero speed makes the agent brake almost at once
                        // before the attack.
                        agent.acceleration = 60f;
                        agent.speed = 0f;
                       

                        if (!anim.IsPlaying(attackAnim))
                        {
                            anim.CrossFade(attackAnim);
                            StartCoroutine(GPC.OnGameOver());
                        }
                    }
                }
            }
            else
            {
                // Deer and Rabit only flee; their speed is redrawn only when the run clip starts.
                if (!anim.IsPlaying(runAnim[indexOfRun]))
                {
                    anim.clip = anim.GetClip(runAnim[indexOfRun]);
                    anim.CrossFade(runAnim[indexOfRun]);
                    agent.acceleration = 2f;
                    if (TypeOfAnimal.Equals(Animals.Deer))
                    {
                        agent.speed = Random.Range(2.5f, 3.5f);
                    }
                    else if (TypeOfAnimal.Equals(Animals.Rabit))
                    {
                        agent.speed = Random.Range(0.5f, 1.5f);
                    }
                   
                }
                if (agent.remainingDistance < 2.0f)
                {
                    StartCoroutine(move());
                }
            }
           
        }
        else
        {
            if (isStop)
            {
                if (!anim.IsPlaying(idleAnim[indexOfIdle]))
                {
                    anim.clip = anim.GetClip(idleAnim[indexOfIdle]);
                    anim.CrossFade(idleAnim[indexOfIdle]);

                }
                // Idle holds the agent in place even though move may already have set the next
                // destination.
                agent.acceleration = 60f;
                agent.speed = 0;
            }
            else
            {
                if (!anim.IsPlaying(walkAnim[indexOfWalk]))
                {
                    anim.clip = anim.GetClip(walkAnim[indexOfWalk]);
                    anim.CrossFade(walkAnim[indexOfWalk]);

                }
               
                agent.acceleration = 2f;
                if (TypeOfAnimal.Equals(Animals.Bear))
            {
                agent.speed = 1.0f;
            }
            else if (TypeOfAnimal.Equals(Animals.Rhino))
            {
                agent.speed = 1.0f;
            }
            else if (TypeOfAnimal.Equals(Animals.Deer))
            {
                agent.speed = 0.4f;
            }
            else if (TypeOfAnimal.Equals(Animals.Rabit))
            {
                agent.speed = 0.35f;
            }
                // Within 5 units of the target it stops and starts the next cycle, so the animal
                // idles instead of reaching the exact point.
                if (agent.remainingDistance < 5.0f)
                {
                    isStop = true;
                    StartCoroutine(move());
                }

            }
            
        }
    }
}
