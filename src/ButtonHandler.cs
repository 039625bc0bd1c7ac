/*
 * Starts and restarts a round from UI callbacks. OnStart plays the start timeline once, and Update
 * hides that timeline's object when it pauses; PlayerLogic ignores jumps while that object is
 * active. OnRestart clears the pipes and the score and returns the player to a live state.
 */
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class ButtonHandler : MonoBehaviour
{
    [Header("Timelines")]
    [SerializeField] PlayableDirector gamestart;
    [SerializeField] PlayableDirector gamerestart;
    [SerializeField] PlayableDirector gameover;

    [Header("Configuration")]
    [SerializeField] Transform pipeParent;
    [SerializeField] GameObject player;
    [SerializeField] Text scoreText;

    bool isStarted;

    // Player 컴포넌트 받는 곳
    Rigidbody2D playerRb2d;
    PlayerLogic playerLogic;

    private void Start()
    {
        playerRb2d = player.GetComponent<Rigidbody2D>();
        playerLogic = player.GetComponent<PlayerLogic>();
    }

    private void Update()
    {
        // isStarted keeps this from hiding the object before OnStart has played it.
        if (isStarted && gamestart.state == PlayState.Paused)
        {
            gamestart.gameObject.SetActive(false);
        }
    }

    public void OnStart() // 게임 시작 시
    {
        if (!isStarted)
        {
            Time.timeScale = 1.0f;
            gamestart.Play();
            isStarted = true;
        }
    }

    public void OnRestart() // 다시하기 기능
    {
        scoreText.text = "0";

        // The child count is read once, and Unity defers Destroy to the end of the frame, so the
        // indices stay valid during the loop.
        for (int i = 0, cnt = pipeParent.childCount; i < cnt; i++) // 파이프 자식들 가져와서 모두 Destroy 하기 (Delete)
        {
            Destroy(pipeParent.GetChild(i).gameObject);
        }

        player.transform.position = new Vector2(0.0f, 0.0f);
        // Dynamic lets the pipes, the spawner and jumping run again, because all of them stop
        // while the body is Static.
        playerRb2d.bodyType = RigidbodyType2D.Dynamic; // Player 물리적 효과 변경
        playerLogic.LiveUP(); // isDead = false
        gameover.gameObject.SetActive(false);
    }

}
