/*
 * Creates pipes at this object's x with a random height, one at Start and then one every
 * spawnInterval seconds while the player's body isn't Static.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class PipeSpawner : MonoBehaviour
{
    // Custom해주기 위해 변수 사용

    [Header("Objects")]
    [SerializeField] GameObject pipe;
    [SerializeField] Transform parent;

    [Header("Configurations")]
    [SerializeField] float minY;
    [SerializeField] float maxY;
    [SerializeField] float spawnInterval;

    // 시간 값 쌓는 곳
    float timeSinceLastSpawn;

    GameObject player;
    Rigidbody2D playerRb2d;

    private void Start()
    {
        player = GameObject.Find("Player");
        playerRb2d = player.GetComponent<Rigidbody2D>();

        SpawnPipe();
    }

    void SpawnPipe() // 파이프 스폰 함수
    {
        float y = Random.Range(minY, maxY);
        // Parenting the pipes under parent groups them, so they can be cleared together through
        // its children.
        Instantiate(pipe, new Vector2(transform.position.x, y), Quaternion.identity, parent); // parent 에 자식으로 추가(Instantiate using parent)
    }

    private void Update()
    {
        // Play중일 경우만 실행
        if (playerRb2d.bodyType != RigidbodyType2D.Static)
        {
            timeSinceLastSpawn = timeSinceLastSpawn + Time.deltaTime;
            if (timeSinceLastSpawn >= spawnInterval)
            {
                SpawnPipe();
                // Resetting to zero drops the overshoot: with an interval of 2 and 2.01
                // accumulated, the next spawn comes another full 2 seconds later.
                timeSinceLastSpawn = 0f;
            }
        }

    }

}
