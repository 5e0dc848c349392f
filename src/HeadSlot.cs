/*
 * Drives one pooled head: on each reuse it resets its state, starts a looping noise and schedules
 * its own disable after six seconds. Update moves it sideways toward the far side, blinks it after
 * it passes, scales its noise by distance from centre and pulls popped heads to the middle.
 * Trigger hits either pop it for a point or report a pass to GameManager, and the shared fail,
 * retry and game-over events freeze or recycle it.
 */
using UnityEngine;

public class HeadSlot : MonoBehaviour
{
    public Animator anim;

    private HeadController headController;

    public bool spawnedRight;

    public AudioClip[] noiseClips;
    private AudioSource noiseSource;

    private Vector3[] targetPositions;
    private CircleCollider2D circleCollider;
    private float baseSpeed = 4f;
    private float speed;

    private int currentPosition;

    private bool isMovementStopped;

    /// <summary>
    /// The first enable happens at pooling, before the head is deactivated, so setup and the noise
    /// are skipped then.
    /// </summary>
    private bool firstEnable = true;
    private bool isPopped;
    private SpriteRenderer sr;
    private float blinkSpeed = 0.05f;
    private float blinkTimer;
    private bool isBlinking;

    void Awake()
    {
        headController = HeadController.instance;
        circleCollider = GetComponent<CircleCollider2D>();
        sr = anim.GetComponent<SpriteRenderer>();
    }

    void OnEnable()
    {
        GameManager.OnFirstFail += OnFirstFail;
        GameManager.OnGameOver += OnGameOver;
        GameManager.OnRetry += OnRetry;

        if (firstEnable)
        {
            firstEnable = false;
        }
        else
        {
            noiseSource = AudioManager.instance.PlayClip(noiseClips[Random.Range(0, noiseClips.Length)], 0f, 1f, true, Random.Range(0f, 1f));

            // A modifier of 1 gives 4 units per second; 0.5 gives 8.
            speed = baseSpeed / GameManager.Instance.difficultyModifier;
            circleCollider.enabled = true;
            isPopped = false;
            isMovementStopped = false;
            isBlinking = false;
            sr.material.SetFloat("_FlashAmount", 0f);
            anim.ResetTrigger("Pop");
            anim.SetTrigger("Idle");
            transform.localScale = Vector3.one;

            // Any head not popped or passed returns to the pool after six seconds.
            Invoke("DisableHead", 6.0f);
        }
    }

    void OnDisable()
    {
        GameManager.OnFirstFail -= OnFirstFail;
        GameManager.OnGameOver -= OnGameOver;
        GameManager.OnRetry -= OnRetry;
        CancelInvoke();
        if (noiseSource && noiseSource.isPlaying)
        {
            noiseSource.Stop();
            noiseSource = null;
        }
    }

    void Update()
    {
        if (!isMovementStopped)
        {
            Move();
        }
        if (isBlinking)
        {
            Blink();
        }
        UpdateNoiseVolume();
        AttractToMiddle();

        // Heads are enlarged while time is paused, as during the tutorial prompt.
        if (Time.timeScale == 0f)
        {
            transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
        else {
            transform.localScale = Vector3.one;
        }
    }

    void Move()
    {
        if (spawnedRight)
        {
            transform.position = new Vector3(transform.position.x - (speed * Time.deltaTime), transform.position.y, 0f);
        }
        else
        {
            transform.position = new Vector3(transform.position.x + (speed * Time.deltaTime), transform.position.y, 0f);
        }
    }

    void Blink()
    {
        blinkTimer += Time.deltaTime;
        if (blinkTimer > blinkSpeed)
        {
            // The flash is on for about 0.05 s, then the timer drops to -0.2 s so it stays off
            // about 0.25 s.
            if (sr.material.GetFloat("_FlashAmount") == 1f)
            {
                sr.material.SetFloat("_FlashAmount", 0f);
                blinkTimer = -blinkSpeed * 4;
            }
            else
            {
                sr.material.SetFloat("_FlashAmount", 1f);
                blinkTimer = 0.0f;
            }
        }
    }

    void UpdateNoiseVolume()
    {
        if (noiseSource && noiseSource.isPlaying)
        {
            float xPos = Mathf.Abs(transform.position.x);
            // Volume is 0.8 at x = 0, 0.3 at x = 2, and 0 from |x| = 3.2 outward.
            float volume = Mathf.Clamp(0.8f - (xPos / 4), 0f, 1f);
            if (isBlinking)
            {
                volume = 1f;
            }
            noiseSource.volume = volume;
        }
    }

    void AttractToMiddle()
    {
        if (isPopped)
        {
            // Moves a tenth of the remaining distance to x = 0 each frame, so the pull slows as it
            // nears the centre.
            transform.position = Vector3.Lerp(transform.position, new Vector3(0f, transform.position.y, 0f), 0.1f);
        }
    }

    public void Pop()
    {
        isPopped = true;
        anim.ResetTrigger("Idle");
        anim.SetTrigger("Pop");
        speed = 0;
        circleCollider.enabled = false;
        GameManager.Instance.AddScore(1);
        if (noiseSource && noiseSource.isPlaying)
        {
            noiseSource.Stop();
            noiseSource = null;
        }
        Invoke("DisableHead", 1f);
    }

    public void Passed()
    {
        Debug.Log("Head passed the line!");
        speed = 0;
        circleCollider.enabled = false;
        isBlinking = true;
        anim.ResetTrigger("Idle");
        anim.SetTrigger("Passed");
        GameManager.Instance.Fail();
    }

    void DisableHead()
    {
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "AttackZone")
        {
            Pop();
            // Only a pop shortens the hit delay; passes do not touch it.
            GameInput.instance.DecreaseHitDelay();
        }
        else if (other.tag == "GameOverLeft" && spawnedRight)
        {
            Passed();
        }
        else if (other.tag == "GameOverRight" && !spawnedRight)
        {
            Passed();
        }
    }

    void OnFirstFail()
    {
        isMovementStopped = true;
    }

    void OnRetry()
    {
        // A retry clears every head at once so the new run starts empty.
        DisableHead();
    }

    void OnGameOver()
    {
        isMovementStopped = true;
        Invoke("DisableHead", 2f);
    }


}
