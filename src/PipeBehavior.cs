/*
 * Slides a pipe left while the player's body isn't Static, which means before the first hop or
 * after death, and removes it past the left edge.
 */
using UnityEngine;

public class PipeBehavior : MonoBehaviour
{
    [Header("Configuration")]
    [SerializeField] float speed = 4.5f;

    GameObject player;
    Rigidbody2D playerRb2d;

    private void Start()
    {
        player = GameObject.Find("Player");
        playerRb2d = player.GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        // 조건부 실행
        if (playerRb2d.bodyType != RigidbodyType2D.Static) // 죽지 않는 상태일 때
        {
            // A speed of 4.5 moves the pipe 4.5 world units per second.
            transform.position += Vector3.left * speed * Time.deltaTime;
        }

        if (transform.position.x <= -3.84) // Destory
        {
            Destroy(gameObject);
        }
    }
}
