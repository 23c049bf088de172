/*
 * Drops a rock at a fixed -1.6 units per second through a CharacterController and destroys it
 * below y = -1.8. It plays its splat sound on trigger contact when the SFX preference is 1.
 */
using UnityEngine;

public class FallingObstacleController : MonoBehaviour
{
    private Vector3 moveDirection = Vector3.zero;
    private float m_fFallSpeed;
    private AudioSource m_acRockSplat;
    private GameObject m_goWorldController;
    private WorldController m_csWorldController;

    void Start()
    {
        m_acRockSplat = this.gameObject.GetComponent<AudioSource>();
        m_csWorldController = GameObject.Find("WorldController").GetComponent<WorldController>();
        m_fFallSpeed = -1.6f;
        moveDirection.y = m_fFallSpeed;   
       
    }

    void Update()
    {
        CharacterController controller = GetComponent<CharacterController>();
        if(transform.position.y < -1.8f)
            Destroy(gameObject);

        controller.Move(moveDirection * Time.deltaTime);
    }

    /// <summary>
    /// Takes no collider argument, so any trigger overlap plays the sound, not just contact with
    /// the player.
    /// </summary>
    void OnTriggerEnter()
    {
        if (PlayerPrefs.GetInt("SFX") == 1)
        m_acRockSplat.Play();
    }
}
