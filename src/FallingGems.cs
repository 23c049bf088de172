/*
 * Moves a gem straight down through a CharacterController at a speed that grows with the
 * WorldController score, and destroys it once it drops below y = -1.8. When an object named Player
 * touches it, it plays the pickup sound if the SFX preference is 1, then the GotGem animation, and
 * removes itself half a second later.
 */
using UnityEngine;
using System.Collections;

public class FallingGems : MonoBehaviour
{
    private Vector3 moveDirection = Vector3.zero;
    private float m_fFallSpeed;
    private tk2dAnimatedSprite m_animGem;
    private GameObject m_goWorldController;
    private WorldController m_csWorldController;
    private AudioSource m_asGemSound;

    void Start()
    {
        // Requires a scene object named WorldController, whose m_iScore sets the fall speed every
        // frame.
        m_csWorldController = GameObject.Find("WorldController").GetComponent<WorldController>();
        m_asGemSound = this.gameObject.GetComponent<AudioSource>();
        m_animGem = this.transform.GetChild(0).GetComponent<tk2dAnimatedSprite>();
        // Matches the lowest score band in Update, so the first frame moves like the later ones.
        m_fFallSpeed = -1.1f;
        moveDirection.y = m_fFallSpeed;
    }

    void Update()
    {

        // The speed steps by 0.025 for every 200 points, from -1.1 below 200 to -1.6 at 4000 and
        // above. For example, a score of 650 lands in the <800 band and gives -1.175.
        if (m_csWorldController.m_iScore < 200)
            moveDirection.y = -1.1f;
        else if (m_csWorldController.m_iScore < 400)
            moveDirection.y = -1.125f;
        else if (m_csWorldController.m_iScore < 600)
            moveDirection.y = -1.15f;
        else if (m_csWorldController.m_iScore < 800)
            moveDirection.y = -1.175f;
        else if (m_csWorldController.m_iScore < 1000)
            moveDirection.y = -1.2f;
        else if (m_csWorldController.m_iScore < 1200)
            moveDirection.y = -1.225f;
        else if (m_csWorldController.m_iScore < 1400)
            moveDirection.y = -1.25f;
        else if (m_csWorldController.m_iScore < 1600)
            moveDirection.y = -1.275f;
        else if (m_csWorldController.m_iScore < 1800)
            moveDirection.y = -1.3f;
        else if (m_csWorldController.m_iScore < 2000)
            moveDirection.y = -1.325f;
        else if (m_csWorldController.m_iScore < 2200)
            moveDirection.y = -1.35f;
        else if (m_csWorldController.m_iScore < 2400)
            moveDirection.y = -1.375f;
        else if (m_csWorldController.m_iScore < 2600)
            moveDirection.y = -1.4f;
        else if (m_csWorldController.m_iScore < 2800)
            moveDirection.y = -1.425f;
        else if (m_csWorldController.m_iScore < 3000)
            moveDirection.y = -1.45f;
        else if (m_csWorldController.m_iScore < 3200)
            moveDirection.y = -1.475f;
        else if (m_csWorldController.m_iScore < 3400)
            moveDirection.y = -1.5f;
        else if (m_csWorldController.m_iScore < 3600)
            moveDirection.y = -1.525f;
        else if (m_csWorldController.m_iScore < 3800)
            moveDirection.y = -1.55f;
        else if (m_csWorldController.m_iScore < 4000)
            moveDirection.y = -1.575f;
        else
            moveDirection.y = -1.6f;
        
        // Destroy takes effect at the end of the frame, so the Move below still runs once for a
        // gem already marked.
        CharacterController controller = GetComponent<CharacterController>();
        if (transform.position.y < -1.8f)
            Destroy(gameObject);

        // Scaling by deltaTime makes moveDirection a speed in units per second.
        controller.Move(moveDirection * Time.deltaTime);
      
    }

    void OnTriggerEnter(Collider collision)
    {    

             // The score for the gem is added by the hero's own trigger handler from the gem's
             // tag. This handler only plays the sound and animation.
             if (collision.name == "Player")
             {
                 if (PlayerPrefs.GetInt("SFX") == 1)
                     m_asGemSound.Play();

                 StartCoroutine("RunAnimation");
             }  

    }

    IEnumerator RunAnimation()
    {
        // Update keeps running during the half-second animation, so the gem keeps falling while it
        // plays.
        m_animGem.Play("GotGem");
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }

}
