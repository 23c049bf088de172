/*
 * Scrolls a scenery object downward through a CharacterController at a speed read each frame from
 * the WorldController score, and destroys it once it passes below y = -1.8.
 */
using UnityEngine;

public class GameObjectPrefabController : MonoBehaviour
{
    private Vector3 moveDirection = Vector3.zero;
    private float m_fFallSpeed;
    private WorldController m_csWorldController;
  
    void Start()
    {      
       
        // Needs a scene object named WorldController. Update reads its m_iScore every frame.
        m_csWorldController = GameObject.Find("WorldController").GetComponent<WorldController>();
        // Equals the lowest band in Update, so nothing changes on the first frame at a low score.
        m_fFallSpeed = -0.5f;
        moveDirection.y = m_fFallSpeed;

    }

    void Update() {

        // Uses the same 200-point bands as the gems but moves 0.6 units per second slower in every
        // band: from -0.5 below 200 to -1.0 at 4000 and above, in steps of 0.025. For example, a
        // score of 1250 lands in the <1400 band and gives -0.65.
        if (m_csWorldController.m_iScore < 200)
            moveDirection.y = -0.5f;
        else if (m_csWorldController.m_iScore < 400)
            moveDirection.y = -0.525f;
        else if (m_csWorldController.m_iScore < 600)
            moveDirection.y = -0.55f;
        else if (m_csWorldController.m_iScore < 800)
            moveDirection.y = -0.575f;
        else if (m_csWorldController.m_iScore < 1000)
            moveDirection.y = -0.6f;
        else if (m_csWorldController.m_iScore < 1200)
            moveDirection.y = -0.625f;
        else if (m_csWorldController.m_iScore < 1400)
            moveDirection.y = -0.65f;
        else if (m_csWorldController.m_iScore < 1600)
            moveDirection.y = -0.675f;
        else if (m_csWorldController.m_iScore < 1800)
            moveDirection.y = -0.7f;
        else if (m_csWorldController.m_iScore < 2000)
            moveDirection.y = -0.725f;
        else if (m_csWorldController.m_iScore < 2200)
            moveDirection.y = -0.75f;
        else if (m_csWorldController.m_iScore < 2400)
            moveDirection.y = -0.775f;
        else if (m_csWorldController.m_iScore < 2600)
            moveDirection.y = -0.8f;
        else if (m_csWorldController.m_iScore < 2800)
            moveDirection.y = -0.825f;
        else if (m_csWorldController.m_iScore < 3000)
            moveDirection.y = -0.85f;
        else if (m_csWorldController.m_iScore < 3200)
            moveDirection.y = -0.875f;
        else if (m_csWorldController.m_iScore < 3400)
            moveDirection.y = -0.9f;
        else if (m_csWorldController.m_iScore < 3600)
            moveDirection.y = -0.925f;
        else if (m_csWorldController.m_iScore < 3800)
            moveDirection.y = -0.95f;
        else if (m_csWorldController.m_iScore < 4000)
            moveDirection.y = -0.975f;
        else
            moveDirection.y = -1.0f;
        
        // The component is looked up every frame, so the object must carry a CharacterController.
        CharacterController controller = GetComponent<CharacterController>();

        if (transform.position.y < -1.8f)
            Destroy(gameObject);

        // moveDirection is a speed in units per second; deltaTime turns it into this frame's step.
        controller.Move(moveDirection * Time.deltaTime);


    }
}
