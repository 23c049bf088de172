/*
 * Drives the climbing hero. MoveLeft and MoveRight start a horizontal jump whose speed rises with
 * the WorldController score. Update applies that speed through a CharacterController and wraps the
 * hero across the screen edges. The trigger callbacks decide the outcome of each contact: a rope,
 * vine, ladder or wall stops horizontal motion and plays a climbing animation, a gem adds score,
 * and a falling rock kills. Leaving a support while moving starts a jump with a random animation
 * and sound, while leaving it when standing still kills, as does flying more than 1.9 seconds
 * without landing. HeroDeath runs its body once, and after it every trigger is ignored.
 */
using UnityEngine;

public class HeroBehavior : MonoBehaviour
{

    /// <summary>
    /// Set by HeroDeath and never cleared here. Both trigger handlers and HeroDeath itself do
    /// nothing once it is true.
    /// </summary>
    public bool m_bPlayerIsDead = false;
    /// <summary>
    /// Assigned in the inspector. Its WorldController's m_iScore sets the jump speed and receives
    /// gem points.
    /// </summary>
    public GameObject m_goWorldController;
    private WorldController m_csWorldControllerScript;
    private Vector3 moveDirection = Vector3.zero;
    /// <summary>
    /// Starts true, so the hero begins as if on a support. It is cleared when a jump begins or on
    /// death, and set again on landing.
    /// </summary>
    private bool m_bIsClimbing = true;
    /// <summary>
    /// Codes used here: 0 rope or vine, 1 ladder, 2 wall, 3 jumping left with the sprite flipped, 4
    /// jumping right, 5 dead.
    /// </summary>
    private int m_iPlayerState = 1;
    /// <summary>
    /// Time.time when the last jump began. Update subtracts it from the current time to catch a
    /// missed landing.
    /// </summary>
    private float m_fTimeNotClimbingStart;
    private float m_fTimeNotClimbing;
    /// <summary>
    /// Overwritten in Start with this object's own animated sprite, whatever the inspector held.
    /// The audio source is handled the same way.
    /// </summary>
    public tk2dAnimatedSprite anim;
    public AudioSource m_asAudioSource;
    public AudioClip m_acJumpingSound;
    public AudioClip m_acJumpingSound2;
    public AudioClip m_acFallingSound;
    public AudioClip m_acClimbingSound;
    public AudioClip m_acRockCollision;

    void Start ()
    {
        m_csWorldControllerScript = m_goWorldController.GetComponent<WorldController>();
        anim = GetComponent<tk2dAnimatedSprite>();
        m_asAudioSource = this.gameObject.GetComponent<AudioSource>();
    }
    void Update()
    {
        CharacterController controller = GetComponent<CharacterController>();

        if (m_bIsClimbing == false)
        {
            // Counted only while airborne. A landing sets m_bIsClimbing, which stops the check.
            m_fTimeNotClimbing = Time.time - m_fTimeNotClimbingStart;

            // After death HeroDeath returns at once, so reaching this every later frame changes
            // nothing.
            if (m_fTimeNotClimbing > 1.9f && moveDirection.x != 0) // player has been falling with no help for >1.9 seconds without being close to ladder/rope/wall
                HeroDeath();
        }


       
        // Wraps horizontally. Re-entry lands at 0.91, inside the 0.92 bound, so it cannot bounce
        // back at once.
        if (transform.position.x > 0.92f) //player goes around screen
        {
            transform.position = new Vector3(-0.91f, transform.position.y, 0);
        }
        else if (transform.position.x < -0.92)
        {
            transform.position = new Vector3(0.91f, transform.position.y, 0);
        }
      
        // y stays 0 until HeroDeath sets it to -2, so a living hero only moves sideways here.
        controller.Move(moveDirection * Time.deltaTime);

        // This is an exact float comparison, so only a timeScale set to exactly .00001f counts.
        if (Time.timeScale == .00001f) //paused
            m_asAudioSource.Stop();

    }
    
    /// <summary>
    /// Starts a leftward jump only when there is no horizontal speed, so input during a jump is
    /// ignored until a landing zeroes x. The speed grows by 0.025 per 200 points, from 1 below 200
    /// to 1.5 at 4000 and above; a score of 900 gives -1.1. Once the hero leaves its support,
    /// OnTriggerExit sees the nonzero x and treats it as a jump.
    /// </summary>
    public void MoveLeft()
    {
        if (moveDirection.x == 0)//not moving horizontally
        {
            if (m_csWorldControllerScript.m_iScore < 200)
                moveDirection.x = -1;
            else if(m_csWorldControllerScript.m_iScore < 400)
                moveDirection.x = -1.025f;
            else if (m_csWorldControllerScript.m_iScore < 600)
                moveDirection.x = -1.05f;
            else if (m_csWorldControllerScript.m_iScore < 800)
                moveDirection.x = -1.075f;
            else if (m_csWorldControllerScript.m_iScore < 1000)
                moveDirection.x = -1.1f;
            else if (m_csWorldControllerScript.m_iScore < 1200)
                moveDirection.x = -1.125f;
            else if (m_csWorldControllerScript.m_iScore < 1400)
                moveDirection.x = -1.15f;
            else if (m_csWorldControllerScript.m_iScore < 1600)
                moveDirection.x = -1.175f;
            else if (m_csWorldControllerScript.m_iScore < 1800)
                moveDirection.x = -1.2f;
            else if (m_csWorldControllerScript.m_iScore < 2000)
                moveDirection.x = -1.225f;
            else if (m_csWorldControllerScript.m_iScore < 2200)
                moveDirection.x = -1.25f;
            else if (m_csWorldControllerScript.m_iScore < 2400)
                moveDirection.x = -1.275f;
            else if (m_csWorldControllerScript.m_iScore < 2600)
                moveDirection.x = -1.3f;
            else if (m_csWorldControllerScript.m_iScore < 2800)
                moveDirection.x = -1.325f;
            else if (m_csWorldControllerScript.m_iScore < 3000)
                moveDirection.x = -1.35f;
            else if (m_csWorldControllerScript.m_iScore < 3200)
                moveDirection.x = -1.375f;
            else if (m_csWorldControllerScript.m_iScore < 3400)
                moveDirection.x = -1.4f;
            else if (m_csWorldControllerScript.m_iScore < 3600)
                moveDirection.x = -1.425f;
            else if (m_csWorldControllerScript.m_iScore < 3800)
                moveDirection.x = -1.45f;
            else if (m_csWorldControllerScript.m_iScore < 4000)
                moveDirection.x = -1.475f;
            else
                moveDirection.x = -1.5f;

            
        }
    }

    /// <summary>
    /// Mirrors MoveLeft with positive speeds in the same bands. For example, a score of 2450 falls
    /// in the &lt;2600 band and gives 1.3.
    /// </summary>
    public void MoveRight()
    {
        if (moveDirection.x == 0) //not moving horizontally
        {
            if (m_csWorldControllerScript.m_iScore < 200)
                moveDirection.x = 1;
            else if (m_csWorldControllerScript.m_iScore < 400)
                moveDirection.x = 1.025f;
            else if (m_csWorldControllerScript.m_iScore < 600)
                moveDirection.x = 1.05f;
            else if (m_csWorldControllerScript.m_iScore < 800)
                moveDirection.x = 1.075f;
            else if (m_csWorldControllerScript.m_iScore < 1000)
                moveDirection.x = 1.1f;
            else if (m_csWorldControllerScript.m_iScore < 1200)
                moveDirection.x = 1.125f;
            else if (m_csWorldControllerScript.m_iScore < 1400)
                moveDirection.x = 1.15f;
            else if (m_csWorldControllerScript.m_iScore < 1600)
                moveDirection.x = 1.175f;
            else if (m_csWorldControllerScript.m_iScore < 1800)
                moveDirection.x = 1.2f;
            else if (m_csWorldControllerScript.m_iScore < 2000)
                moveDirection.x = 1.225f;
            else if (m_csWorldControllerScript.m_iScore < 2200)
                moveDirection.x = 1.25f;
            else if (m_csWorldControllerScript.m_iScore < 2400)
                moveDirection.x = 1.275f;
            else if (m_csWorldControllerScript.m_iScore < 2600)
                moveDirection.x = 1.3f;
            else if (m_csWorldControllerScript.m_iScore < 2800)
                moveDirection.x = 1.325f;
            else if (m_csWorldControllerScript.m_iScore < 3000)
                moveDirection.x = 1.35f;
            else if (m_csWorldControllerScript.m_iScore < 3200)
                moveDirection.x = 1.375f;
            else if (m_csWorldControllerScript.m_iScore < 3400)
                moveDirection.x = 1.4f;
            else if (m_csWorldControllerScript.m_iScore < 3600)
                moveDirection.x = 1.425f;
            else if (m_csWorldControllerScript.m_iScore < 3800)
                moveDirection.x = 1.45f;
            else if (m_csWorldControllerScript.m_iScore < 4000)
                moveDirection.x = 1.475f;
            else
                moveDirection.x = 1.5f;


            
        }
    }

    /// <summary>
    /// Clears climbing, sets a constant downward speed of 2 that Update applies every frame, marks
    /// state 5 and plays the fall animation. Horizontal speed is left unchanged, so a hero killed
    /// mid-jump keeps drifting and wrapping while falling.
    /// </summary>
    private void HeroDeath()//player falls
    {
        if (m_bPlayerIsDead == false)
        {       
            m_bIsClimbing = false;
            m_bPlayerIsDead = true;       
            moveDirection.y = -2;
            m_iPlayerState = 5; //death
            anim.Play("Falling");

            // Stop cuts any jump or climb clip before the fall sound. The whole block is skipped
            // unless the SFX preference is 1.
            if (PlayerPrefs.GetInt("SFX") == 1)
            {
                m_asAudioSource.Stop();
                m_asAudioSource.PlayOneShot(m_acFallingSound, 0.5f);
            }
        }
    }


    void OnTriggerEnter(Collider collision)//player collides with gems, ladders, rope, or obstacle
    {
        if (m_bPlayerIsDead == false)
        {
            // Any tag other than the three gem tags is treated as a possible support or hazard.
            if (collision.collider.tag != "GemBlue" && collision.collider.tag != "GemRed" && collision.collider.tag != "GemGreen") //handle gems
            {
                // State 3 means the sprite was flipped for a left jump, so any non-gem contact
                // flips it back before climbing.
                if (m_iPlayerState == 3)
                    anim.FlipX();

                // Landing zeroes x. This ends the sideways motion in Update, lets MoveLeft and
                // MoveRight start a new jump, and stops the airborne timer through m_bIsClimbing.
                if (collision.transform.tag == "Rope" || collision.transform.tag == "Vine")
                {
                    m_bIsClimbing = true;
                    moveDirection.x = 0;
                    anim.Play("ClimbingRope");
                    m_iPlayerState = 0;
                    // Only ropes and vines snap the hero to the support's x so it hangs on the
                    // line. Ladders and walls keep the contact x.
                    transform.position = new Vector3(collision.transform.position.x, transform.position.y, transform.position.z);
                }
                else if (collision.transform.tag == "Ladder")
                {
                    m_bIsClimbing = true;
                    moveDirection.x = 0;
                    anim.Play("ClimbingLadder");
                    m_iPlayerState = 1;
                }
                else if (collision.transform.tag == "Wall")
                {
                    m_bIsClimbing = true;
                    moveDirection.x = 0;
                    anim.Play("ClimbingWall");
                    m_iPlayerState = 2;
                }
            }
            else if (collision.transform.tag == "GemRed")
            {
                // Gem values are red 100, blue 70 and green 40. FallingGems plays the gem's own
                // sound and removes it when the touching object is named Player.
                m_csWorldControllerScript.m_iScore += 100;
            }
            else if (collision.transform.tag == "GemBlue")
            {
                m_csWorldControllerScript.m_iScore += 70;
            }
            else if (collision.transform.tag == "GemGreen")
            {
                m_csWorldControllerScript.m_iScore += 40;
            }
    
            // Only gem tags are excluded, so a rock contact also starts the climbing sound. The
            // rock branch below then stops it.
            if (collision.collider.tag != "GemBlue" && collision.collider.tag != "GemRed" && collision.collider.tag != "GemGreen")
            {
                if (PlayerPrefs.GetInt("SFX") == 1)
                    m_asAudioSource.PlayOneShot(m_acClimbingSound, 0.75f);
            }

            // HeroDeath follows whether or not sound is enabled.
            if (collision.transform.tag == "FallingRockObstacle")
            {
                if (PlayerPrefs.GetInt("SFX") == 1)
                {
                    m_asAudioSource.Stop();
                    m_asAudioSource.PlayOneShot(m_acRockCollision);
                }

                HeroDeath();
            }

        }
       
    }

    /// <summary>
    /// Leaving a non-gem trigger is where a jump begins, or where a hero with no horizontal speed
    /// dies.
    /// </summary>
    void OnTriggerExit(Collider collision)
    {
        // A gem is no support, so leaving one neither starts a jump nor kills.
        if (m_bPlayerIsDead == false && collision.collider.tag != "GemBlue" && collision.collider.tag != "GemRed" && collision.collider.tag != "GemGreen")
        {
            if (moveDirection.x != 0)//character is not standing still
            {
                m_bIsClimbing = false;
                // Starts the clock that Update compares against 1.9 seconds.
                m_fTimeNotClimbingStart = Time.time;


                if (moveDirection.x < 0 && collision.collider.tag != "GemBlue" && collision.collider.tag != "GemRed" && collision.collider.tag != "GemGreen")
                {
                    // Left jumps flip the sprite and take state 3, which OnTriggerEnter reads to
                    // flip it back on landing. Right jumps take state 4 unflipped.
                    anim.FlipX();
                    m_iPlayerState = 3;

                }
                else if (moveDirection.x > 0 && collision.collider.tag != "GemBlue" && collision.collider.tag != "GemRed" && collision.collider.tag != "GemGreen")
                {
                    m_iPlayerState = 4;
                }

                // Integer Random.Range excludes its upper bound, so values run 0 to 9. Values 0 to
                // 5 (six in ten) pick the spin and 6 to 9 the normal jump. The sound below draws
                // its own number with the same split.
                int iJumptype = UnityEngine.Random.Range(0, 10);
                if (iJumptype <= 5)
                {
                    anim.Play("JumpingSpin");
                }
                else
                {
                    anim.Play("JumpingNormal");
                }

                if (PlayerPrefs.GetInt("SFX") == 1)
                {
                    if (collision.collider.tag != "GemBlue" && collision.collider.tag != "GemRed" && collision.collider.tag != "GemGreen")
                    {
                        // Stop cuts the climbing clip started on contact so that only the jump
                        // clip is heard.
                        m_asAudioSource.Stop();

                        int iJumpSound = UnityEngine.Random.Range(0, 10);
                        if (iJumpSound <= 5)
                            m_asAudioSource.PlayOneShot(m_acJumpingSound, 0.75f);
                        else
                            m_asAudioSource.PlayOneShot(m_acJumpingSound2, 0.75f);
                    }
                }
            }
            else//character is standing still
            {
                // A hero that loses contact without having jumped dies at once instead of getting
                // the 1.9 second grace.
                m_bIsClimbing = false;
                HeroDeath();
            }
        }
    }
}
