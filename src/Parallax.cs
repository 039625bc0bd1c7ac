/*
 * Scrolls this mesh's texture sideways while the player is alive, so the background freezes on
 * death and resumes after LiveUP.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    [Header("Configuration")]
    [SerializeField] float speed = 0.05f;

    GameObject player;
    Rigidbody2D playerRb2d;
    PlayerLogic playerLogic; // death [if문 처리] 관련

    MeshRenderer renderer;

    private void Start()
    {
        player = GameObject.Find("Player");
        playerRb2d = player.GetComponent<Rigidbody2D>();
        playerLogic = player.GetComponent<PlayerLogic>();
        renderer = GetComponent<MeshRenderer>();
    }

    private void Update()
    {
        if (!playerLogic.IsDead()) // Player One More Chance
        {
            // Scaled by deltaTime, so a speed of 0.05 moves the offset 0.05 per second at any
            // frame rate.
            renderer.material.mainTextureOffset += new Vector2(speed * Time.deltaTime, 0.0f);
        }
    }

}
