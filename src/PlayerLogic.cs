using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;
using System;
using UnityEngine.InputSystem;

// is Dead 관련 (One More Chance) 코드 추가
public class PlayerLogic : MonoBehaviour
{
    [Header("Configurations")]
    [SerializeField] float strengh = 8.0f;


    Rigidbody2D rb2d;

    bool isDead;
    /// <summary>
    /// Only the first jump may switch the body from Static to Dynamic; after a death, restart sets
    /// Dynamic itself.
    /// </summary>
    bool firsthop = true;

    [SerializeField] Text scoreText; // Score 관련

    [Header("Audios")]
    [SerializeField] AudioSource jumpSoundEffect;
    [SerializeField] AudioSource pointCollectSoundEffect;
    [SerializeField] AudioSource deathSoundEffect;

    [Header("Timelines")]
    [SerializeField] PlayableDirector gameover;
    [SerializeField] PlayableDirector gamestart;

    public bool IsDead() // 죽은 상태? >> One Logic (Parallax)
    {
        return isDead;
    }

    public void LiveUP()
    {
        isDead = false;
    }

    private void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        // Static holds the bird still and keeps pipes from moving until the first jump.
        rb2d.bodyType = RigidbodyType2D.Static; // 추가: 시작 시 물리적 효과 고정
    }

    private void OnJump(InputValue input)
    {
        // 게임 중 점프
        if (input.isPressed && rb2d.bodyType != RigidbodyType2D.Static && !gamestart.gameObject.activeSelf) //Active 활성화 상태 파악
        {
            rb2d.velocity = Vector2.up * strengh; // bodyType이 Static이 아니어야 함 >> 물리적 효과(죽지않는 상태)가 일어나서 움직임이 있는지 체크 >> if문 처리
            jumpSoundEffect.Play();
        }
        // 첫 점프로 게임 시작
        else if (rb2d.bodyType == RigidbodyType2D.Static && !gamestart.gameObject.activeSelf && firsthop == true)
        {
            rb2d.bodyType = RigidbodyType2D.Dynamic; // 추가: 물리적 효과 재생
            rb2d.velocity = Vector2.up * strengh;
            jumpSoundEffect.Play();
            firsthop = false;
        }
    }

    // 물리적 효과를 상하단으로 위치 옮기기
    private void Update()
    {
        // Clamps the height to between -3.23 and 4.6 by moving the transform directly.
        if (transform.position.y <= -3.23f)
        {
            transform.position = new Vector2(transform.position.x, -3.23f); // 하단 체크
        }
        else if (transform.position.y  >= 4.6f)
        {
            transform.position = new Vector2(transform.position.x, 4.6f); // 상단 체크
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) // Player의 Score를 증가하기 위한 코드
    {
        if (collision.gameObject.tag == "Check Point")
        {
            // The score lives only in the label text, so it must hold an integer; restart writes
            // "0".
            int num = Convert.ToInt32(scoreText.text); // 정수형으로 캐스팅
            num = num + 1;
            scoreText.text = Convert.ToString(num);
            pointCollectSoundEffect.Play();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision) // Player 물리적 효과 차단
    {
        if (collision.gameObject.tag == "Pipe")
        {
            isDead = true; // One More Chance 코드 연결 (Parallax 정지)
            // Static marks death for pipe movement and spawning, and blocks further jumps.
            rb2d.bodyType = RigidbodyType2D.Static; // 추가: 고정 (죽었을 때 고정)
            deathSoundEffect.Play(); // 사망
            gameover.gameObject.SetActive(true);
            gameover.Play();
        }
    }
}
